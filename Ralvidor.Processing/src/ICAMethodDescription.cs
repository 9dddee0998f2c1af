/*
 * Pairs an ICAMethod value with an iteration count; ToString gives the method's own text, then a
 * space, then the count.
 */
using Ralvidor.Parameters;

namespace Ralvidor.Processing
{
    public struct ICAMethodDescription
    {
        public ICAMethod Method;
        public int Iterations;

        public ICAMethodDescription(ICAMethod Method, int Iterations)
        {
            this.Method = Method;
            this.Iterations = Iterations;
        }

        public override string ToString()
        {
            return Method.ToString() + " " + Iterations.ToString();
        }
    }
}
