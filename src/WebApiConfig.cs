/*
 * Maps Web API requests of the form api/{controller}/{id}; because id is optional, both
 * api/products and api/products/5 match.
 */
using System.Web;
using System.Web.Http;

namespace EAD_TERM_PROJECT_SECOND_EVALUATION
{
    public static class WebApiConfig
    {
        public static void Register(HttpConfiguration config)
        {
            config.Routes.MapHttpRoute(
                name: "DefaultApi",
                routeTemplate: "api/{controller}/{id}",
                defaults: new { id = RouteParameter.Optional }
            );
        }
    }
}
