// Stand-in helper for the wide COM interfaces of the SSMS 2014 shell: a proxy that answers only the
// members it is given, each from the call's arguments (out arguments are set in them); others throw.
using System;
using System.Linq;
using System.Runtime.Remoting;
using System.Runtime.Remoting.Messaging;
using System.Runtime.Remoting.Proxies;

namespace StandIns
{
    public sealed class InterfaceStandIn : RealProxy, IRemotingTypeInfo
    {
        private readonly Type[] _types;
        private readonly (string Name, Func<object[], object> Call)[] _members;

        private InterfaceStandIn(Type[] types, (string Name, Func<object[], object> Call)[] members)
            : base(types[0])
        {
            _types = types;
            _members = members;
        }

        public string TypeName { get; set; }

        public static T Create<T>(params (string Name, Func<object[], object> Call)[] members)
        {
            return (T) Create(new[] {typeof(T)}, members);
        }

        public static object Create(Type[] types, params (string Name, Func<object[], object> Call)[] members)
        {
            return new InterfaceStandIn(types, members).GetTransparentProxy();
        }

        public bool CanCastTo(Type fromType, object o)
        {
            return _types.Any(fromType.IsAssignableFrom);
        }

        public override IMessage Invoke(IMessage msg)
        {
            var call = (IMethodCallMessage) msg;
            var member = _members.FirstOrDefault(m => m.Name == call.MethodName);
            if (member.Call == null)
            {
                return new ReturnMessage(new NotImplementedException(call.MethodName), call);
            }

            var args = call.Args;
            return new ReturnMessage(member.Call(args), args, args.Length, call.LogicalCallContext, call);
        }
    }
}
