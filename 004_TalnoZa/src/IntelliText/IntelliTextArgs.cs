/*
 * Carries one data request and its answer between a caller and a data provider. The constructor
 * fixes which kind of data is wanted and the search reference, and the provider writes its results
 * into DataSetToFill or RecordsCount.
 */
using System.Data;

namespace TalnoZa.IntelliText
{
    public class IntelliTextArgs
    {
        /// <summary>
        /// Values 1, 2 and 4 are distinct bits, so they can be combined; for example, Count | Fill
        /// gives 3.
        /// </summary>
        public enum RequiredDataType
        {
            None = 0,
            Count = 1,
            Fill = 2,
            ItemById = 4
        }

        private RequiredDataType mobjRequiredData;
        private object mobjSearchReference;
        /// <summary>
        /// Starts as an empty DataSet, so a provider can add tables without creating a DataSet
        /// first.
        /// </summary>
        private DataSet mobjDataSet = new DataSet();
        private int miCount = 0;

        public IntelliTextArgs(RequiredDataType requiredData, object searchReference)
        {
            mobjRequiredData = requiredData;
            mobjSearchReference = searchReference;
        }

        public object SearchReference
        {
            get { return mobjSearchReference; }
        }

        public RequiredDataType RequiredData
        {
            get { return mobjRequiredData; }
        }

        public DataSet DataSetToFill
        {
            get { return mobjDataSet; }
            set { mobjDataSet = value; }
        }

        public int RecordsCount
        {
            get { return miCount; }
            set { miCount = value; }
        }
    }
}
