using Ralvidor.CommonData;
using System;

namespace Ralvidor.ObsaNor
{
    /// <summary>
    /// The data matrix host
    /// </summary>
    /// <typeparam name="T"></typeparam>
    public class HostedDataMatrix<T> : DataMatrix<T> where T : struct, IComparable
    {
        private DataSource HostDataSource;

        public HostedDataMatrix(int Rows, long Cols) : base (Rows, Cols)
        {

        }

        public HostedDataMatrix()
        {
        }

          
        public HostedDataMatrix(DataSource HostDataSource)
        {
            this.HostDataSource = HostDataSource;
        }
        /// <summary>
        /// The method checks presence of newer data, requets them if needed and writes the fresh data to proper place in data pool
        /// </summary>
        /// <param name="Tick">The tick defining start position for data read</param>
        /// <param name="Mode">The data read mode defining if the read should be performed in synchorn or asynchron manner</param>
        /// <returns></returns>
        public bool ReadNewData(long Tick, DataReadMode Mode)
        {
            if(HostDataSource != null && HostDataSource.ReadViewData != null)
            {
                if (HostDataSource.ReadViewData(HostDataSource, Tick, Mode))
                    return true;
                else
                    return false;
            }
            return false;
        }
    }
}
