/*
 * Holds one rule: an editor, a message and an expression that describes the failing condition.
 * Validate compiles the expression on each call and negates its result.
 */
using System;
using System.Linq.Expressions;

namespace Dalnovio.Framework.Yoda
{
    public class YodaValidatorExpression<Entity> where Entity : YodaEntity, new()
    {
        public Expression<Func<Entity, bool>> Exp { get; set; }
        public string Message { get; set; }
        public DevExpress.XtraEditors.BaseEdit BaseEdit { get; set; }
        public YodaValidatorExpression(DevExpress.XtraEditors.BaseEdit a_baseEdit, Expression<Func<Entity, bool>> a_func, string a_message)
        {
            Exp = a_func;
            Message = a_message;
            BaseEdit = a_baseEdit;
        }
        public bool Validate(Entity a_entity)
        {
            var Func = Exp.Compile();
            var Ini = Func.Invoke(a_entity);

            // The expression states the failure, e.g. x => x.Quantity <= 0 gives true for Quantity
            // 0, so Validate returns false and the rule fails.
            return !Ini;
        }
    }
}
