/*
 * Event argument types: one carries a list of PlayerMessage entries, the other pairs a persId
 * string with a ushort handArtikul that its constructor sets.
 */
using System;
using System.Collections.Generic;
using RemoteData.Socket;

namespace CraftyNetworkEngine
{
  public class ActorsEventArgs : EventArgs
  {
    public List<PlayerMessage> actors;
  }

  public class ActorLookEventArgs : EventArgs
  {
    public string persId;
    public ushort handArtikul;

    public ActorLookEventArgs(string persId, ushort handArtikul)
    {
      this.persId = persId;
      this.handArtikul = handArtikul;
    }
  }
}
