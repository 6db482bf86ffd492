/*
 * Collects validation rules, each tying an editor to a predicate and a message, and runs them
 * against an entity. Validate first resets each rule's editor and its stored valid flag, then,
 * unless forced valid, evaluates every rule, marking failing editors and collecting their
 * messages. Push returns the validator so rules can be chained.
 */
using System;
using System.Collections.Generic;
using System.Linq.Expressions;
using DevExpress.XtraEditors;

namespace Dalnovio.Framework.Yoda
{
    public class YodaValidator<Entity> where Entity : YodaEntity, new()
    {
        private List<YodaValidatorExpression<Entity>> Rules { get; set; }
        public YodaValidator()
        {
            Rules = new List<YodaValidatorExpression<Entity>>();
        }
        public YodaValidator<Entity> Push(BaseEdit a_baseEdit, Expression<Func<Entity, bool>> a_func, string a_message)
        {
            Rules.Add(new YodaValidatorExpression<Entity>(a_baseEdit, a_func, a_message));
            return this;
        }
        public YodaValidatorResult Validate(Entity a_entity, bool a_forceValid = false)
        {
            YodaValidatorResult Rs = new YodaValidatorResult();
            YodaValidatorComponentControl<Entity> ValidatorComponentControl = new YodaValidatorComponentControl<Entity>();
            // The reset pass sets every editor's stored flag back to true so a rule that now
            // passes is not held as failed from an earlier run.
            Rules.ForEach((x) =>
            {
                ValidatorComponentControl.Apply(a_entity, x, true);
                x.BaseEdit.IsValid(true);
            });

            if (a_forceValid)
                return Rs;

            // Every rule is evaluated with no early exit, so every failing editor is marked and
            // every message collected; the expression is compiled again on each call.
            foreach (var Rule in Rules)
            {
                if (!ValidatorComponentControl.Apply(a_entity, Rule, a_forceValid))
                {
                    Rs.Valid = false;
                    Rs.Errors.Add(new YodaValidatorResultMessage(Rule.Message));
                }
            }

            return Rs;
        }
    }
}
