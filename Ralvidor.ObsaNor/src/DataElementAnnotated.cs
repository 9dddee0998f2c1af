/*
 * A single-value data element that also carries a text annotation.
 */
namespace Ralvidor.ObsaNor
{
    public class DataElementAnnotated : DataElementSingle
    {
        public string Annotation;
    }
}
