using System;
using System.Linq.Expressions;
using System.Reflection;
using System.Collections.Generic;

namespace PreUninstall
{
    /// <summary>
    /// Copies an object into a new TOut by a compiled member-init expression: every public
    /// property of TOut with a public setter takes the value of the property of the same name and
    /// type on TIn. The expression is built once per TIn/TOut pair and kept in a static field.
    /// </summary>
    public static class TransExpV2<TIn, TOut>
    {
        private static readonly Func<TIn, TOut> cache = GetFunc();

        private static Func<TIn, TOut> GetFunc()
        {
            ParameterExpression parameterExpression = Expression.Parameter(typeof(TIn), "p");
            List<MemberBinding> memberBindingList = new List<MemberBinding>();

            foreach (PropertyInfo item in typeof(TOut).GetProperties(BindingFlags.Public | BindingFlags.Instance))
            {
                // Read-only properties and indexers have nothing to assign.
                if (item.GetSetMethod() == null || item.GetIndexParameters().Length > 0)
                {
                    continue;
                }

                // Names that TIn lacks, or holds with another type or no public getter, are skipped.
                PropertyInfo source = typeof(TIn).GetProperty(item.Name, BindingFlags.Public | BindingFlags.Instance, null, item.PropertyType, Type.EmptyTypes, null);
                if (source == null || source.GetGetMethod() == null)
                {
                    continue;
                }

                MemberExpression property = Expression.Property(parameterExpression, source);
                memberBindingList.Add(Expression.Bind(item, property));
            }

            MemberInitExpression memberInitExpression = Expression.MemberInit(Expression.New(typeof(TOut)), memberBindingList.ToArray());
            Expression<Func<TIn, TOut>> lambda = Expression.Lambda<Func<TIn, TOut>>(memberInitExpression, parameterExpression);
            return lambda.Compile();
        }

        public static TOut Trans(TIn tIn)
        {
            return cache(tIn);
        }
    }
}
