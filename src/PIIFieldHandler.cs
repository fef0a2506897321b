/*
 * Removes configured fields from JSON text. RemovePII parses the text with TryParseJson, then
 * calls HasPIISettings, which reads the comma-separated PIIFIELDS app setting and keeps the split
 * list in the static PIIFields once it is found. RemovePIIFields then deletes every property, at
 * any depth, whose name contains a listed entry, ignoring case, unless its path begins with an
 * excluded array name. Text that is not JSON, or any call made while the setting is empty, comes
 * back unchanged.
 */
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Linq;
using System.Web.Http.Filters;

namespace Telverel.VUE.API.Security
{
    public static class PIIFieldHandler
    {
        //Excluding fieldErrors and globalErrors array of strings from PII removal, as it is required to display the exact error message.
        private static string[] PIIFields;
        private static readonly string[] excludedArrays = new[] { "fieldErrors", "globalErrors" };
        public static string RemovePII(string InputData)
        {
            // A true result means the text was JSON: an object sets inputJObject, and a top-level
            // array sets isArray and InputJArray.
            if (TryParseJson(InputData, out JObject inputJObject, out bool isArray, out JArray InputJArray))
            {

                if (inputJObject != null || InputJArray != null)
                {
                    // Settings are checked only after a successful parse, so text that is not JSON
                    // never causes a config read.
                    if (!HasPIISettings())
                        return InputData;

                    if (isArray)
                    {
                        // Plain values in the array are copied through; other elements that cannot
                        // become objects are dropped from the result.
                        InputJArray = RemovePIIFieldsFromJArray(InputJArray);
                        return InputJArray.ToString();
                    }
                    else
                    {
                        RemovePIIFieldsFromJObject(inputJObject);
                        if (inputJObject == null)
                            return InputData;
                        return inputJObject.ToString();
                    }
                }
            }
            return InputData;
        }

        public static bool HasPIISettings()
        {
            bool IsConfigFound = true;
            // Once a list is stored, it is reused without reading config again, while a missing
            // setting is looked up again on every call. Entries are split on commas only, so any
            // spaces around them stay part of the match text.
            if (PIIFields == null)
            {
                var piisettings = ConfigurationManager.AppSettings["PIIFIELDS"];
                if (string.IsNullOrWhiteSpace(piisettings))
                    IsConfigFound = false;
                else
                    PIIFields = piisettings.Split(',');
            }
            return IsConfigFound;
        }

        /// <summary>
        /// Returns false only for malformed JSON. A top-level array fails the JObject parse with an
        /// InvalidCastException, which is recognised here by its message text, and the text is then
        /// parsed a second time as a JArray.
        /// </summary>
        public static bool TryParseJson(this string json, out JObject obj, out bool isArray, out JArray jArray)
        {
            isArray = false;
            jArray = null;
            obj = null;
            try
            {
                obj = Newtonsoft.Json.JsonConvert.DeserializeObject<JObject>(json);
                return true;
            }
            catch (Newtonsoft.Json.JsonException)
            {
                return false;
            }
            catch (InvalidCastException e)
            {
                if (e.Message.StartsWith("Unable to cast object of type 'Newtonsoft.Json.Linq.JArray'"))
                {
                    isArray = true;
                    jArray = Newtonsoft.Json.JsonConvert.DeserializeObject<JArray>(json);
                }
                // Any other cast failure still returns true, with all outputs left null.
                return true;
            }
        }

        private static JArray RemovePIIFieldsFromJArray(JArray jArray)
        {
            var filteredJArray = new JArray();
            foreach (JToken jToken in jArray)
            {
                JObject jObject;
                try
                {
                    // Throws for values that are not objects; the catch below copies plain values
                    // through and skips the rest.
                    jObject = JObject.FromObject(jToken);
                    RemovePIIFields(jObject);
                    filteredJArray.Add(jObject);
                }
                catch (Exception)
                {
                    if (jToken is JValue)
                        filteredJArray.Add(jToken);
                    continue;
                }

            }
            return filteredJArray;
        }
        private static void RemovePIIFieldsFromJObject(this JObject jObject)
        {
            RemovePIIFields(jObject);
        }

        private static void RemovePIIFields(this JObject jObject)
        {
            // PIIFields must already be filled, so HasPIISettings has to return true before this
            // runs.
            for (int i = 0; i < PIIFields.Length; i++)
            {
                string PIIField = PIIFields[i];
                // Names are matched by lowercase substring, so an entry of name removes firstName
                // and userName, including properties nested in child objects and arrays.
                IEnumerable<JProperty> elements = jObject.DescendantsAndSelf().OfType<JProperty>().Where(p => p.Name.ToLower().Contains(PIIField.ToLower()));
                if (elements != null)
                {
                    // APPLY THIS CONDITION TO A RESTRICTED ARRAY - THAT HAVE TO BE EXCLUDED FROM PII DATA REMOVAL.
                    // CREATING A NEW ARRAY OF REQUIRED DATA BY REMOVING THE EXCLUDED ARRAYS.
                    foreach (var MatchingProperty in elements.ToList().Where(MatchingProperty => !excludedArrays.Any(t => MatchingProperty.Path.StartsWith(t))))
                        MatchingProperty.Remove();
                }
            }
        }
    }
}
