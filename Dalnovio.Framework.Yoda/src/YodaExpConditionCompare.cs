/*
 * Builds SQL condition fragments for browser queries. Each comparison subclass sets Field and
 * Value in its constructor and overrides GetOperator. The base GetSQL then emits "(alias.field op
 * value)", working out the alias by reflecting over the entity's foreign-key properties.
 * YodaExpConditionOrGroup joins any IYodaExpCondition instances with OR. Value is always inserted
 * verbatim, so callers must pass ready SQL literals or lists.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Dalnovio.Framework.Yoda
{
    /// <summary>
    /// Uses the PostgreSQL array overlap operator &amp;&amp;, which is true when the column array
    /// and the literal share at least one element.
    /// </summary>
    public class YodaExpConditionArrayOverlap<Entity> : YodaExpConditionCompare<Entity> where Entity : YodaEntity, new()
    {
        public YodaExpConditionArrayOverlap(String field, String[] values, NpgsqlTypes.NpgsqlDbType dataType = NpgsqlTypes.NpgsqlDbType.Text) : base()
        {
            Field = field;
            // The elements are joined without quoting. For example, {"1","2"} with Integer gives
            // "ARRAY[1, 2]::INTEGER[]", so text or uuid elements must already be quoted by the
            // caller.
            Value = "ARRAY[" + String.Join(", ", values) + "]";
            // Only Integer and Uuid append a cast; Text and every other type leave the array
            // literal uncast.
            switch (dataType)
            {
                case NpgsqlTypes.NpgsqlDbType.Integer:
                    Value += "::INTEGER[]";
                    break;
                case NpgsqlTypes.NpgsqlDbType.Uuid:
                    Value += "::UUID[]";
                    break;
            }
            
        }
        /// <summary>
        /// The single-value form uses the default Text type, so no cast is appended.
        /// </summary>
        public YodaExpConditionArrayOverlap(String field, String value) : this(field, new String[] { value })
        {
        }

        protected override String GetOperator()
        {
            return " && ";
        }

    }

    public class YodaExpConditionOrGroup : IYodaExpCondition
    {
        private List<IYodaExpCondition> condictions;

        /// <summary>
        /// A group always starts with two conditions, and addCondiction only appends, so the list
        /// never shrinks.
        /// </summary>
        public YodaExpConditionOrGroup(IYodaExpCondition firstCompare, IYodaExpCondition secondCompare)
        {
            condictions = new List<IYodaExpCondition>();
            condictions.Add(firstCompare);
            condictions.Add(secondCompare);
        }

        /// <summary>
        /// Returns the same group so calls can be chained; a null entry added here makes GetSQL
        /// throw when it calls GetSQL on that entry.
        /// </summary>
        public YodaExpConditionOrGroup addCondiction(IYodaExpCondition condiction)
        {
            condictions.Add(condiction);
            return this;
        }

        public string GetSQL()
        {
            if (condictions == null || condictions.Count == 0)
                return "";
            var allCondits = condictions.Select(cond => cond.GetSQL());
            // With conditions A and B this returns "(A OR " + newline + "B)". The outer
            // parentheses let callers AND the group with other conditions.
            return "(" +string.Join(" OR " + Environment.NewLine, allCondits) + ")";
        }
    }

    /// <summary>
    /// Representa o bloco: NOT IN ("value") 
    /// </summary>
    /// <typeparam name="Entity"></typeparam>
    public class YodaExpConditionNotIn<Entity> : YodaExpConditionCompare<Entity> where Entity : YodaEntity, new()
    {
        /// <summary>
        /// Value must include its own parentheses. For example, Field "x" with Value "('a','b')"
        /// gives "(t1.x  not in  ('a','b'))".
        /// </summary>
        public YodaExpConditionNotIn(String a_field, String a_value) : base()
        {
            Field = a_field;
            Value = a_value;
        }

        protected override String GetOperator()
        {
            return " not in ";
        }
    }

    /// <summary>
    /// Representa o bloco: IN ("value") 
    /// </summary>
    /// <typeparam name="Entity"></typeparam>
    public class YodaExpConditionIn<Entity> : YodaExpConditionCompare<Entity> where Entity : YodaEntity, new()
    {

        /// <summary>
        /// As with NotIn, Value must be a parenthesized list or subquery written by the caller.
        /// </summary>
        public YodaExpConditionIn(String a_field, String a_value) : base()
        {
            Field = a_field;
            Value = a_value;
        }

        protected override String GetOperator()
        {
            return " in ";
        }
    }

    /// <summary>
    /// Representa dois blocos: OPERADOR <> "value" 
    /// </summary>
    /// <typeparam name="Entity"></typeparam>
    public class YodaExpConditionDifferent<Entity> : YodaExpConditionCompare<Entity> where Entity : YodaEntity, new()
    {
        public YodaExpConditionDifferent(String a_field, String a_value) : base()
        {
            Field = a_field;
            Value = a_value;
        }

        protected override String GetOperator()
        {
            return "<>";
        }

    }

    /// <summary>
    /// Representa dois blocos: OPERADOR <= "value" 
    /// </summary>
    /// <typeparam name="Entity"></typeparam>
    public class YodaExpConditionLessOrEqual<Entity> : YodaExpConditionCompare<Entity> where Entity : YodaEntity, new()
    {
        public YodaExpConditionLessOrEqual(String a_field, String a_value) : base()
        {
            Field = a_field;
            Value = a_value;
        }

        protected override String GetOperator()
        {
            return "<=";
        }
    }

    /// <summary>
    /// Representa dois blocos: OPERADOR < "value" 
    /// </summary>
    /// <typeparam name="Entity"></typeparam>
    public class YodaExpConditionLessThan<Entity> : YodaExpConditionCompare<Entity> where Entity : YodaEntity, new()
    {
        public YodaExpConditionLessThan(String a_field, String a_value) : base()
        {
            Field = a_field;
            Value = a_value;
        }

        protected override String GetOperator()
        {
            return "<";
        }
    }

    /// <summary>
    /// Representa dois blocos: OPERADOR > "value" 
    /// </summary>
    /// <typeparam name="Entity"></typeparam>
    public class YodaExpConditionBiggerThan<Entity> : YodaExpConditionCompare<Entity> where Entity : YodaEntity, new()
    {
        public YodaExpConditionBiggerThan(String a_field, String a_value) : base()
        {
            Field = a_field;
            Value = a_value;
        }

        protected override String GetOperator()
        {
            return ">";
        }

    }

    /// <summary>
    /// Representa dois blocos: OPERADOR >= "value" 
    /// </summary>
    /// <typeparam name="Entity"></typeparam>
    public class YodaExpConditionBiggerOrEqual<Entity> : YodaExpConditionCompare<Entity> where Entity : YodaEntity, new()
    {
        public YodaExpConditionBiggerOrEqual(String a_field, String a_value) : base()
        {
            Field = a_field;
            Value = a_value;
        }

        protected override String GetOperator()
        {
            return ">=";
        }

    }

    /// <summary>
    /// Representa dois blocos: OPERADOR = "value" 
    /// </summary>
    /// <typeparam name="Entity"></typeparam>
    public class YodaExpConditionEquals<Entity> : YodaExpConditionCompare<Entity> where Entity : YodaEntity, new()
    {
        /// <summary>
        /// For example, Field "nome" with Value "'abc'" gives "(t1.nome = 'abc')"; without the
        /// quotes the value would be read as a column or keyword.
        /// </summary>
        public YodaExpConditionEquals(String a_field, String a_value) : base()
        {
            Field = a_field;
            Value = a_value;
        }

        protected override String GetOperator()
        {
            return "=";
        }
    }

    /// <summary>
    /// Classe que representa uma expressão de comparação
    /// </summary>
    public class YodaExpConditionCompare<Entity> : IYodaExpCondition where Entity : YodaEntity, new()
    {
        /// <summary>
        /// Campo utilizado na comparação
        /// </summary>
        protected String Field { get; set; }

        /// <summary>
        /// Valor utilizado na comparação
        /// </summary>
        protected String Value { get; set; }

        /// <summary>
        /// Pega o campo utilizado na comparação
        /// </summary>
        private String GetSQLField()
        {
            // A name without a dot refers to the main table, which always has alias t1.
            if(!Field.Contains("."))
                return "t1." + Field;

            // The name is split at the first dot, so "cliente.nome" gives "cliente" and "nome",
            // and any later dots stay in the suffix.
            String firstField = Field.Substring(0, Field.IndexOf("."));
            String affterFirstDot = Field.Substring(Field.IndexOf(".") + 1);

            Entity Entitygeneric = new Entity();
            // Aliases follow property order: t1 is the main table, and each property carrying
            // either foreign-key attribute takes the next number. For example, if the foreign-key
            // properties are a then b and the prefix is b, i goes to 2 and then 3, giving
            // "t3.suffix". If no property matches, i ends one past the count of those properties.
            int i = 1;
            foreach (System.Reflection.PropertyInfo Property in Entitygeneric.GetType().GetProperties())
            {
                if (Property.GetCustomAttributes(typeof(YodaViewForeignKeyDisplayAttribute), true).Count() > 0 || Property.GetCustomAttributes(typeof(YodaViewForeignKeyRetriveAttribute), true).Count() > 0)
                {
                    i++;
                    if (Property.Name == firstField)
                        break;
                }
            }
            return String.Format("t{0}.{1}", i.ToString(), affterFirstDot);
        }

        /// <summary>
        /// Pega o sinal utilizado na comparação
        /// </summary>
        protected virtual String GetOperator()
        {
            // The base returns no operator, so using this class directly renders "(field  value)".
            return String.Empty;
        }

        /// <summary>
        /// Pega o sql da comparação
        /// </summary>
        public virtual String GetSQL()
        {
            // The Value is not quoted or escaped here; every subclass relies on this single
            // formatting path.
            return String.Format("({0} {1} {2})", GetSQLField(), GetOperator(), this.Value);
        }
    }

}
