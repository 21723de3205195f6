// Stand-in for Ninject.Web.Common (not served by any registry here): the bootstrapper keeps one
// kernel and hands it to MVC's DependencyResolver; the HTTP modules start the kernel's modules.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.Mvc;

namespace Ninject.Web.Common
{
    public class Bootstrapper
    {
        static IKernel kernel;

        public IKernel Kernel { get { return kernel; } }

        public void Initialize(Func<IKernel> createKernel)
        {
            kernel = createKernel();
            DependencyResolver.SetResolver(new KernelResolver(kernel));
        }

        public void ShutDown()
        {
            if (kernel != null)
                kernel.Dispose();
            kernel = null;
        }
    }

    class KernelResolver : IDependencyResolver
    {
        readonly IKernel kernel;

        public KernelResolver(IKernel kernel)
        {
            this.kernel = kernel;
        }

        public object GetService(Type serviceType)
        {
            try { return kernel.TryGet(serviceType); }
            catch (Exception) { return null; }
        }

        public IEnumerable<object> GetServices(Type serviceType)
        {
            return kernel.GetAll(serviceType);
        }
    }

    /// <summary>Starts every IHttpModule bound in the kernel with the application.</summary>
    public class NinjectHttpModule : IHttpModule
    {
        List<IHttpModule> modules = new List<IHttpModule>();

        public void Init(HttpApplication context)
        {
            var kernel = new Bootstrapper().Kernel;
            if (kernel == null)
                return;
            modules = kernel.GetAll(typeof(IHttpModule)).Cast<IHttpModule>().ToList();
            modules.ForEach(m => m.Init(context));
        }

        public void Dispose()
        {
            modules.ForEach(m => m.Dispose());
        }
    }

    /// <summary>The kernel builds each object anew, so a request leaves nothing to release.</summary>
    public class OnePerRequestHttpModule : IHttpModule
    {
        public void Init(HttpApplication context)
        {
        }

        public void Dispose()
        {
        }
    }

    /// <summary>Nothing of the application takes injection, so initialising it does nothing.</summary>
    public class HttpApplicationInitializationHttpModule : IHttpModule
    {
        public void Init(HttpApplication context)
        {
        }

        public void Dispose()
        {
        }
    }
}
