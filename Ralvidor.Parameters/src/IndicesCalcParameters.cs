/*
 * Holds one Sensitivity value per method for the Indices calculation. Validate creates a
 * two-element array with both entries set to 5 when none is present. SignificallyEqual compares
 * only the first two entries. Clone gives the copy its own array.
 */
#region Using directives

using System;
using System.Drawing.Design;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;

using Ralvidor.Essentials;
using Ralvidor.CommonData;


#endregion

namespace Ralvidor.Parameters
{
    [Serializable]    
    public class IndicesCalcParameters : CalcParametersAdvanced
    {
        [XmlAttribute(AttributeName = "Sensitivity")]       
        public double[] Sensitivity;

        /// <summary>
        /// This is the length of the array Validate creates; SignificallyEqual always reads indexes
        /// 0 and 1.
        /// </summary>
        public const int MethodCount = 2;

        public IndicesCalcParameters() :
            base()
        {
        }

        public override void SetDefaults()
        {
        }

        public override bool SignificallyEqual(CalcParametersBase Params)
        {
            IndicesCalcParameters test = Params as IndicesCalcParameters;
            if (test == null)
                return false;

            // Only entries 0 and 1 are compared. A null or shorter array on either side throws
            // here, so both objects need a valid array, as Validate produces.
            if (this.Sensitivity[0] != test.Sensitivity[0] || this.Sensitivity[1] != test.Sensitivity[1])
                return false;

            return true;
        }

        public override void Validate()
        {
            base.Validate();

            bool create = false;

            // Only a null array is replaced; an existing array is kept whatever its length or
            // values.
            if (this.Sensitivity == null)
                create = true;

            if (create)
            {
                this.Sensitivity = new double[MethodCount];
                this.Sensitivity[0] = 5;
                this.Sensitivity[1] = 5;
            }
        }

        public override object Clone()
        {
            IndicesCalcParameters clone = (IndicesCalcParameters) base.Clone();

            // Because a new array is allocated, changing the clone's Sensitivity values does not
            // change the original's.
            clone.Sensitivity = new double[this.Sensitivity.Length];

            for (int i = 0; i < this.Sensitivity.Length; i++)
                clone.Sensitivity[i] = this.Sensitivity[i];

            return clone;
        }
    }
}
