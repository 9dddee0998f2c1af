/*
 * Generic factory: Init reports success, Create builds an IMediaFactoryItem from loose arguments.
 */
namespace MediaLibraryContracts
{
  public interface IMediaFactory
  {
    bool Init();
    TMediaSink Create<TMediaSink>(params object[] args) where TMediaSink : IMediaFactoryItem;
  }
}
