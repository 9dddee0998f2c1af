using System;
using System.Collections.Generic;
using DevExpress.ExpressApp.DC;
using DevExpress.Xpo;

namespace TaldaNor.Module {
    /// <summary>
    /// Hands out the next number of a type from its Sequence row, in a unit of work of its own;
    /// Accept writes the numbers taken, Dispose without Accept gives them back.
    /// </summary>
    public class SequenceGenerator : IDisposable {
        public static IDataLayer DefaultDataLayer { get; set; }

        private readonly UnitOfWork unitOfWork;
        private readonly Dictionary<string, bool> usedValues;

        public SequenceGenerator(Dictionary<string, bool> usedValues) {
            if (DefaultDataLayer == null) {
                throw new InvalidOperationException("SequenceGenerator.DefaultDataLayer is not set");
            }
            this.usedValues = usedValues;
            unitOfWork = new UnitOfWork(DefaultDataLayer);
        }

        public long GetNextSequence(ITypeInfo typeInfo) {
            return GetNextSequence(typeInfo.FullName);
        }

        /// <summary>
        /// The first number of a type is 1.
        /// </summary>
        public long GetNextSequence(string typeName) {
            Sequence sequence = unitOfWork.GetObjectByKey<Sequence>(typeName);
            if (sequence == null) {
                sequence = new Sequence(unitOfWork) { TypeName = typeName, NextSequence = 1 };
            }
            long result = sequence.NextSequence;
            sequence.NextSequence = result + 1;
            usedValues[typeName + "." + result] = true;
            return result;
        }

        public void Accept() {
            unitOfWork.CommitChanges();
        }

        public void Dispose() {
            unitOfWork.Dispose();
        }

        /// <summary>
        /// Makes a Sequence row for each type that has none.
        /// </summary>
        public static void RegisterSequences(IEnumerable<ITypeInfo> persistentTypes) {
            if (DefaultDataLayer == null) {
                return;
            }
            using (UnitOfWork uow = new UnitOfWork(DefaultDataLayer)) {
                foreach (ITypeInfo typeInfo in persistentTypes) {
                    if (uow.GetObjectByKey<Sequence>(typeInfo.FullName) == null) {
                        new Sequence(uow) { TypeName = typeInfo.FullName, NextSequence = 1 };
                    }
                }
                uow.CommitChanges();
            }
        }
    }
}
