/*
 * Adds a global filter that turns unhandled exceptions from MVC actions into the shared error view
 * when custom errors are on.
 */
using System.Web;
using System.Web.Mvc;

namespace EAD_TERM_PROJECT_SECOND_EVALUATION
{
    public class FilterConfig
    {
        public static void RegisterGlobalFilters(GlobalFilterCollection filters)
        {
            filters.Add(new HandleErrorAttribute());
        }
    }
}
