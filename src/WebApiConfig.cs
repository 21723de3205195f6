/*
 * Maps the Web API route api/{controller}/{id} with id optional, so both api/items and api/items/5
 * match.
 */
using System.Web;
using System.Web.Http;

namespace cmsbeta5
{
    public static class WebApiConfig
    {
        public static void Register(HttpConfiguration config)
        {
            // Web API route config
            config.Routes.MapHttpRoute(
                name: "DefaultApi",
                routeTemplate: "api/{controller}/{id}",
                defaults: new { id = RouteParameter.Optional }
            );
        }
    }
}
