namespace Ralvidor.CommonData
{
    /// <summary>
    /// A view that can be published: the publishing run asks it for its titles and parameter set,
    /// lets it prepare, fill the dump and restore itself.
    /// </summary>
    public interface IPublishable
    {
        RTFTitles GetRTFTitles();

        PublishParametersType GetPublishParametersType();

        void PreProcess(PublishDump Dump);

        PublishDataFormat PublishTo(PublishDump Dump);

        void PostProcess();
    }
}
