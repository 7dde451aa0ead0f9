// Stand-in for WebActivatorEx, which NuGet does not serve here: before the application starts it
// calls the methods that this assembly names in PreApplicationStartMethod, and the ones it names in
// ApplicationShutdownMethod when the application ends.
using System;

[assembly: System.Web.PreApplicationStartMethod(typeof(WebActivatorEx.ActivationManager), "Run")]

namespace WebActivatorEx
{
    [AttributeUsage(AttributeTargets.Assembly, AllowMultiple = true)]
    public class PreApplicationStartMethodAttribute : Attribute
    {
        private readonly Type type;
        private readonly string methodName;

        public PreApplicationStartMethodAttribute(Type type, string methodName)
        {
            this.type = type;
            this.methodName = methodName;
        }

        public void InvokeMethod()
        {
            type.GetMethod(methodName).Invoke(null, null);
        }
    }

    [AttributeUsage(AttributeTargets.Assembly, AllowMultiple = true)]
    public class ApplicationShutdownMethodAttribute : PreApplicationStartMethodAttribute
    {
        public ApplicationShutdownMethodAttribute(Type type, string methodName) : base(type, methodName) { }
    }

    public static class ActivationManager
    {
        public static void Run()
        {
            foreach (PreApplicationStartMethodAttribute attribute in typeof(ActivationManager).Assembly.GetCustomAttributes(typeof(PreApplicationStartMethodAttribute), false))
            {
                if (attribute is ApplicationShutdownMethodAttribute)
                    AppDomain.CurrentDomain.DomainUnload += (sender, e) => attribute.InvokeMethod();
                else
                    attribute.InvokeMethod();
            }
        }
    }
}
