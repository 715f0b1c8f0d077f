using System;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;

namespace FaDe.Common.Utils;

public static class ExpressionUtils
{
    /// <summary>
    /// Compiles a delegate whose parameters have the given types, each converted to the method's
    /// parameter type, and whose result is converted to the delegate's return type.
    /// </summary>
    public static TDelegate CompileStaticMethod<TDelegate>(MethodInfo method, Type[] parameterTypes) where TDelegate : Delegate
    {
        var parameters = parameterTypes.Select(x => Expression.Parameter(x)).ToArray();
        var methodParameters = method.GetParameters();
        var call = Expression.Call(method,
            parameters.Select((x, i) => Expression.Convert(x, methodParameters[i].ParameterType)));
        var returnType = typeof(TDelegate).GetMethod("Invoke").ReturnType;
        return Expression.Lambda<TDelegate>(Expression.Convert(call, returnType), parameters).Compile();
    }
}
