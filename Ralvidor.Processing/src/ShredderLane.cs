/*
 * Holds the working buffers of one shredder lane tied to a wrapper: data and rdata are allocated
 * to the given lengths when the lane is built, and Destroy drops the wrapper link and both arrays
 * so any later use of them meets null.
 */
using Ralvidor.ObsaNor;
using System;
using System.Linq;
using System.Text;

namespace Ralvidor.Processing
{
    public class ShredderLane
    {
        public int Index { get; private set; }
        public Ralvidor.ObsaNor.Wrapper WrapperLink;
        public float[] data { get; private set; }
        public float[] rdata { get; set; }
        //========
        public ShredderLane(Wrapper wrapper, long Length, long rLength, int Index)
        {
            WrapperLink = wrapper;
            data = new float[Length];
            rdata = new float[rLength];
            this.Index = Index;
        }
        public void Destroy()
        {
            WrapperLink = null;
            data = null;
            rdata = null;
        }
        //---------
        public override string ToString()
        {
            StringBuilder sb = new StringBuilder();
            sb.Append(" INDEX " + Index.ToString());
            sb.Append(" Wrapper " + (WrapperLink != null ? WrapperLink.ToString() : " NONE"));
            // ToString checks data for null so it still works after Destroy.
            sb.Append(" Data " + (data != null ? data.Length.ToString() : " ZERo"));
            return sb.ToString();
        }
    }
}
