using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using AppEvent;
using AppEvent.Event;
using Castle.DynamicProxy;
using Dao.Dependency;
using Dao.Generic;
using Service;

namespace AppEventHandler.Base
{
    /// <summary>
    /// Runs an event through the handler named after its type (CustEvent → CustEventHandler) and
    /// returns the handler's own result. Any fault — no handler, an exception — comes back as the
    /// event's FaultResult with its Msg; nothing is thrown to the caller.
    /// Services and DAOs are made once per process: each is reached through a proxy whose
    /// NhUnitOfWorkInterceptor opens a session and transaction around [UnitOfWork] methods and
    /// around DAO calls made outside one, and each gets the others through its properties.
    /// </summary>
    public class EventController : IEventController
    {
        private static readonly object initLock = new object();
        private static Dictionary<Type, object> components;

        public EventResult processEvent(IGenericEvent myEvent)
        {
            try
            {
                Type handlerType = typeof(EventController).Assembly.GetType("AppEventHandler.Handler." + myEvent.GetType().Name + "Handler");
                if (handlerType == null)
                {
                    return Fault(myEvent, "No handler for " + myEvent.getName());
                }
                var handler = (IGenericEventHandler<IGenericEvent>)Activator.CreateInstance(handlerType);
                Inject(handler, Components);
                return handler.execute(myEvent);
            }
            catch (Exception e)
            {
                EventResult fault = Fault(myEvent, e.Message);
                fault.AccessDenied = e is UnauthorizedAccessException;
                return fault;
            }
        }

        private static EventResult Fault(IGenericEvent myEvent, string msg)
        {
            EventResult fault = (EventResult)myEvent.FaultResult();
            fault.Msg = msg;
            return fault;
        }

        /// <summary>
        /// Every service and DAO, by each interface it serves (a proxy) and by its own class.
        /// </summary>
        private static Dictionary<Type, object> Components
        {
            get
            {
                lock (initLock)
                {
                    if (components == null)
                    {
                        components = CreateComponents();
                    }
                    return components;
                }
            }
        }

        private static Dictionary<Type, object> CreateComponents()
        {
            // The first event (Prepare) comes after the program has put its database in place.
            var interceptor = new NhUnitOfWorkInterceptor(SessionProvider.SessionFactory);
            var generator = new ProxyGenerator();
            var map = new Dictionary<Type, object>();
            var types = typeof(IRepository).Assembly.GetTypes().Where(t => typeof(IRepository).IsAssignableFrom(t))
                .Concat(typeof(BaseService).Assembly.GetTypes().Where(t => t.Namespace == "Service"))
                .Where(t => t.IsClass && !t.IsAbstract && t.IsPublic && t.GetConstructor(Type.EmptyTypes) != null);
            foreach (Type type in types)
            {
                object target = Activator.CreateInstance(type);
                map[type] = target;
                foreach (Type service in type.GetInterfaces().Where(i => !i.IsGenericType && i != typeof(IRepository)))
                {
                    map[service] = generator.CreateInterfaceProxyWithTarget(service, target, interceptor);
                }
            }
            foreach (object target in map.Where(c => c.Key == c.Value.GetType()).Select(c => c.Value).ToList())
            {
                Inject(target, map);
            }
            return map;
        }

        private static void Inject(object target, Dictionary<Type, object> map)
        {
            foreach (PropertyInfo p in target.GetType().GetProperties(BindingFlags.Public | BindingFlags.Instance))
            {
                object dependency;
                if (p.CanWrite && map.TryGetValue(p.PropertyType, out dependency) && p.GetValue(target) == null)
                {
                    p.SetValue(target, dependency);
                }
            }
        }
    }
}
