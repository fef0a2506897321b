/*
 * Names four HTTP verbs, GET, POST, PUT and DELETE, as enum members with explicit values 0 through
 * 3.
 */
using CSSI.Common.Logging;
using Microsoft.IdentityModel.Tokens;
using System.IdentityModel.Tokens.Jwt;
using System.Security.Claims;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;


namespace Telverel.VUE.API.Security
{
    public enum HttpMethod
    {
        GET = 0,
        POST = 1,
        PUT = 2,
        DELETE = 3
    }
}
