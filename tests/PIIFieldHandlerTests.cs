/*
 * Checks RemovePII only through its output: listed keys must vanish from objects at every depth,
 * inside arrays and in any letter case, the fieldErrors and globalErrors lists must stay whole,
 * and input that is not a JSON object or array must come back as given.
 */
using Newtonsoft.Json.Linq;
using Telverel.VUE.API.Security;
using Xunit;

namespace Security.Tests
{
    public class PIIFieldHandlerTests
    {
        [Fact]
        public void RemovesListedFieldsAtAnyDepthAndKeepsErrorLists()
        {
            // userName, Email, displayName and EMAIL are expected to go while id, plan and kind
            // stay; the error lists hold such keys to show they are skipped.
            string input = @"{ ""userName"": ""ann"", ""Email"": ""a@b.c"", ""id"": 7,
                ""account"": { ""displayName"": ""Ann"", ""plan"": ""gold"", ""contacts"": [ { ""EMAIL"": ""x"", ""kind"": ""home"" } ] },
                ""fieldErrors"": [ { ""name"": ""userName is required"" } ], ""globalErrors"": [ { ""email"": ""bad address"" } ] }";

            var result = JObject.Parse(PIIFieldHandler.RemovePII(input));

            var expected = JObject.Parse(@"{ ""id"": 7, ""account"": { ""plan"": ""gold"", ""contacts"": [ { ""kind"": ""home"" } ] },
                ""fieldErrors"": [ { ""name"": ""userName is required"" } ], ""globalErrors"": [ { ""email"": ""bad address"" } ] }");
            Assert.True(JToken.DeepEquals(expected, result), result.ToString());
        }

        [Fact]
        public void RemovesFieldsFromEachArrayElementAndKeepsPlainValues()
        {
            string input = @"[ { ""name"": ""ann"", ""id"": 1 }, 5, { ""id"": 2, ""inner"": { ""Email"": ""b@c.d"", ""ok"": true } }, ""text"" ]";

            var result = JArray.Parse(PIIFieldHandler.RemovePII(input));

            var expected = JArray.Parse(@"[ { ""id"": 1 }, 5, { ""id"": 2, ""inner"": { ""ok"": true } }, ""text"" ]");
            Assert.True(JToken.DeepEquals(expected, result), result.ToString());
        }

        /// <summary>
        /// Unparsable text, a JSON null and a bare string all fall outside the object and array
        /// cases and must come back unchanged.
        /// </summary>
        [Theory]
        [InlineData("not json { name")]
        [InlineData("null")]
        [InlineData("\"name\"")]
        public void ReturnsInputThatIsNeitherObjectNorArrayUnchanged(string input)
        {
            Assert.Equal(input, PIIFieldHandler.RemovePII(input));
        }
    }
}
