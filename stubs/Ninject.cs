// Stand-in for Ninject and Ninject.Web.Common, which NuGet does not serve here: only the members
// App_Start/NinjectWebCommon.cs calls. The kernel resolves a bound type through its binding and an
// unbound concrete type through its public constructor; the Bootstrapper hands it to MVC.
using System;
using System.Linq;
using System.Web;
using System.Web.Mvc;

namespace Ninject
{
    public interface IKernel : IDisposable
    {
        Binding<T> Bind<T>();
        object Get(Type type);
    }

    public class Binding<T>
    {
        internal Func<IKernel, object> Create;

        public void To<TImplementation>() where TImplementation : T
        {
            Create = kernel => kernel.Get(typeof(TImplementation));
        }

        public void ToMethod(Func<IKernel, T> method)
        {
            Create = kernel => method(kernel);
        }
    }

    public class StandardKernel : IKernel
    {
        private readonly System.Collections.Generic.Dictionary<Type, Func<IKernel, object>> bindings =
            new System.Collections.Generic.Dictionary<Type, Func<IKernel, object>>();

        public Binding<T> Bind<T>()
        {
            var binding = new Binding<T>();
            bindings[typeof(T)] = kernel => binding.Create(kernel);
            return binding;
        }

        /// <summary>
        /// A type that cannot be resolved gives null in this stub, whereas Ninject throws an
        /// ActivationException.
        /// </summary>
        public object Get(Type type)
        {
            Func<IKernel, object> create;
            if (bindings.TryGetValue(type, out create))
                return create(this);
            var constructor = type.IsAbstract ? null : type.GetConstructors().OrderByDescending(c => c.GetParameters().Length).FirstOrDefault();
            if (constructor == null || type.IsPrimitive || type == typeof(string))
                return null;
            var arguments = constructor.GetParameters().Select(p => Get(p.ParameterType)).ToArray();
            return arguments.Contains(null) ? null : constructor.Invoke(arguments);
        }

        public void Dispose()
        {
            bindings.Clear();
        }
    }
}

namespace Ninject.Web.Common
{
    public class Bootstrapper
    {
        private static IKernel kernel;

        public IKernel Kernel { get { return kernel; } }

        public void Initialize(Func<IKernel> createKernel)
        {
            kernel = createKernel();
            // The service-list resolver always gives an empty array here, whereas Ninject's
            // resolver returns every binding for the type.
            DependencyResolver.SetResolver(type => kernel.Get(type), type => new object[0]);
        }

        public void ShutDown()
        {
            if (kernel != null)
                kernel.Dispose();
            kernel = null;
        }
    }

    public class OnePerRequestHttpModule : IHttpModule
    {
        public void Init(HttpApplication application) { }
        public void Dispose() { }
    }

    public class NinjectHttpModule : OnePerRequestHttpModule { }

    public class HttpApplicationInitializationHttpModule : OnePerRequestHttpModule { }
}
