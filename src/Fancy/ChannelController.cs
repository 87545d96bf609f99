/*
 * Persistent singleton that builds a channel in Awake, initialises it with its GameObject and
 * forwards Escape to its Quit; with no channel it destroys this component and reports its name as
 * test.
 */
using UnityEngine;
using DorraVex;

namespace Fancy {
  public class ChannelController : PersistentSingleton<ChannelController> {
    Channel _channel;
    protected override void Awake () {
      base.Awake ();
      this._channel = CreateChannel ();
      if (this._channel != null) {
        this._channel.Init (this.gameObject);
      } else {
        Destroy (this);
      }
    }

    void Update () {
      if (this._channel != null) {
        if (Input.GetKeyDown (KeyCode.Escape)) {
          this._channel.Quit ();
        }
      }
    }

    public string GetChannelName () {
      if (this._channel != null) {
        return this._channel.name;
      }
      return "test";
    }

    Channel CreateChannel () {
      return null;
    }
  }
}
