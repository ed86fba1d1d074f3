/*
 * Pairs a column name with a value and a comparison operator. Operator is a set of static
 * instances, each holding an integer code and the SQL text for the comparison. OperatorString
 * returns that text.
 */
using System;

namespace Zenvedex.Database.Tools
{
    public class ColumnComparison
    {
        String s_ColName;
        Object o_Value;
        /// <summary>
        /// The constructor overwrites this default with its argument, so a null operator is stored
        /// and OperatorString then throws NullReferenceException.
        /// </summary>
        Operator op = Operator.Equal;

        public ColumnComparison(string colName, Object value, Operator o)
        {
            s_ColName = colName;
            o_Value = value;
            op = o;
        }

        public virtual string ColumnName
        {
            get { return s_ColName; }
        }

        public Object Value
        {
            get { return o_Value; }
            set { o_Value = value; }
        }

        public Operator OperatorValue
        {
            get { return op; }
        }

        public string OperatorString
        {
            get { return op.ImplementationString; }
        }

        /// <summary>
        /// The protected constructor lets only this class and its subclasses create operators; the
        /// static fields below hold the seven predefined ones.
        /// </summary>
        public class Operator
        {
            public const int iEqual = 1;
            public const int iLike = 2;
            public const int iNotEquals = 3;
            public const int iLessThan = 4;
            public const int iGreaterThan = 5;
            public const int iLessThanOrEquals = 6;
            public const int iGreaterThanOrEquals = 7;

            public const string sEqual = "=";
            /// <summary>
            /// Only LIKE carries surrounding spaces, so each text can sit directly between a column
            /// and a value; the symbols need no spacing.
            /// </summary>
            public const string sLike = " LIKE ";
            public const string sNotEquals = "<>";
            public const string sLessThan = "<";
            public const string sGreaterThan = ">";
            public const string sLessThanOrEquals = "<=";
            public const string sGreaterThanOrEquals = ">=";


            public static Operator Equal = new Operator(iEqual, sEqual);
            public static Operator Like = new Operator(iLike, sLike);
            public static Operator NotEquals = new Operator(iNotEquals, sNotEquals);
            public static Operator LessThan = new Operator(iLessThan, sLessThan);
            public static Operator GreaterThan = new Operator(iGreaterThan, sGreaterThan);
            public static Operator LessThanOrEquals = new Operator(iLessThanOrEquals, sLessThanOrEquals);
            public static Operator GreaterThanOrEquals = new Operator(iGreaterThanOrEquals, sGreaterThanOrEquals);

            protected Operator(int value, String impString)
            {
                this.OperatorValue = value;
                this.ImplementationString = impString;
            }

            public int OperatorValue
            {
                get;
                protected set;
            }

            public String ImplementationString
            {
                get;
                protected set;
            }

            /// <summary>
            /// Two operators are equal when their integer codes match, even if their SQL text
            /// differs.
            /// </summary>
            public override bool Equals(object o)
            {
                Operator comparator = o as Operator;

                if (comparator == null)
                    return false;

                return comparator.OperatorValue == this.OperatorValue;
            }
        }
    }
}
