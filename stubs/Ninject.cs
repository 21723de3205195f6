// Stand-in for Ninject (not served by any registry here): a small kernel that builds objects by
// constructor injection, with only the members cmsbeta5 calls.
using System;
using System.Collections.Generic;
using System.Linq;
using Ninject.Syntax;

namespace Ninject
{
    public interface IContext
    {
        IKernel Kernel { get; }
    }

    public interface IKernel : IDisposable
    {
        IBindingToSyntax<T> Bind<T>();
        object TryGet(Type service);
        IEnumerable<object> GetAll(Type service);
    }

    public class StandardKernel : IKernel, IContext
    {
        readonly Dictionary<Type, List<Func<IContext, object>>> bindings = new Dictionary<Type, List<Func<IContext, object>>>();

        public IKernel Kernel { get { return this; } }

        public IBindingToSyntax<T> Bind<T>()
        {
            return new BindingSyntax<T>(this);
        }

        internal void Add(Type service, Func<IContext, object> factory)
        {
            List<Func<IContext, object>> list;
            if (!bindings.TryGetValue(service, out list))
                bindings[service] = list = new List<Func<IContext, object>>();
            list.Add(factory);
        }

        public IEnumerable<object> GetAll(Type service)
        {
            List<Func<IContext, object>> list;
            return bindings.TryGetValue(service, out list) ? list.Select(f => f(this)).ToList() : new List<object>();
        }

        /// <summary>The bound object, else a new one of a concrete class; null when it can't be built.</summary>
        public object TryGet(Type service)
        {
            List<Func<IContext, object>> list;
            if (bindings.TryGetValue(service, out list))
                return list[0](this);
            if (service.IsAbstract || service.IsInterface || service.IsValueType || service.ContainsGenericParameters || service == typeof(string))
                return null;
            foreach (var ctor in service.GetConstructors().OrderByDescending(c => c.GetParameters().Length))
            {
                var args = ctor.GetParameters().Select(p => TryGet(p.ParameterType)).ToArray();
                if (args.All(a => a != null))
                    return ctor.Invoke(args);
            }
            return null;
        }

        public void Dispose()
        {
            bindings.Clear();
        }
    }
}

namespace Ninject.Syntax
{
    public interface IBindingToSyntax<T>
    {
        void To<TImplementation>() where TImplementation : T;
        void ToMethod(Func<IContext, T> method);
    }

    class BindingSyntax<T> : IBindingToSyntax<T>
    {
        readonly StandardKernel kernel;

        public BindingSyntax(StandardKernel kernel)
        {
            this.kernel = kernel;
        }

        public void To<TImplementation>() where TImplementation : T
        {
            kernel.Add(typeof(T), ctx => ctx.Kernel.TryGet(typeof(TImplementation)));
        }

        public void ToMethod(Func<IContext, T> method)
        {
            kernel.Add(typeof(T), ctx => method(ctx));
        }
    }
}
