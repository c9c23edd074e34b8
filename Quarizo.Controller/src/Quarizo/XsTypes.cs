/*
 * Pairs XML Schema type names with the CLR types used for them. Each HeaderEnum attribute is
 * attached to a static field that holds that Type.
 */
using System;
using Quarizo;

namespace Quarizo
{
    public class XsTypes
    {
        public XsTypes()
        { }
        [HeaderEnum("xs:string")]
        public static readonly Type String = typeof( string);
        [HeaderEnum("xs:numeric")]
        public static readonly Type Numeric = typeof( decimal );
        [HeaderEnum("xs:dateTime")]
        public static readonly Type DateTime = typeof(System.DateTime);
        /// <summary>
        /// xs:duration maps to Quarizo.Duration rather than TimeSpan.
        /// </summary>
        [HeaderEnum("xs:duration")]
        public static readonly Type Duration = typeof(Quarizo.Duration );
        [HeaderEnum("xs:unsignedInt")]
        public static readonly Type UnsignedInt = typeof(uint );
        [HeaderEnum("xs:boolean")]
        public static readonly Type Boolean = typeof(System.Boolean);
        [HeaderEnum("xs:int")]
        public static readonly Type Integer = typeof(int);
        [HeaderEnum("xs:long")]
        public static readonly Type Long = typeof(long);
        /// <summary>
        /// This field holds typeof(uint), as UnsignedInt does, so one Type appears under two names.
        /// </summary>
        [HeaderEnum("xs:nonNegativeInteger")]
        public static readonly Type NonNegativeInteger = typeof(uint);
    }
}
