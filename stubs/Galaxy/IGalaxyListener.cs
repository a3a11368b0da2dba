// Stand-in for the GOG Galaxy SDK's IGalaxyListener: the base of every listener given to the ListenerRegistrar.
using System;

namespace Galaxy.Api
{
    public abstract class IGalaxyListener : IDisposable
    {
        public virtual void Dispose()
        {
        }
    }
}
