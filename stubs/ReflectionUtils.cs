// Stand-in for the shared ZalriLio.SQLPrompt reflection helpers: calls public or non-public methods.
using System.Reflection;

namespace ZalriLio.SQLPrompt.CommonUI.Utils
{
    public static class ReflectionUtils
    {
        public static TResult CallMethod<TInstance, TArg1, TArg2, TResult>(TInstance instance, string methodName, TArg1 arg1, TArg2 arg2)
        {
            var method = instance.GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic,
                null, new[] {typeof(TArg1), typeof(TArg2)}, null);
            return (TResult) method.Invoke(instance, new object[] {arg1, arg2});
        }
    }
}
