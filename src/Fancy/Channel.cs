/*
 * Base for channel integrations where every member has an empty default and Init only logs the
 * name, so subclasses override what their channel supports.
 */
using UnityEngine;
using System;

// 渠道接口，主要定义接入的操作
// 目前包含帐号体系
namespace Fancy {
  public abstract class Channel {
    public virtual string name {
      get {
        return "";
      }
    }

    protected virtual string appKey {
      get {
        return "";
      }
    }

    public virtual void Init (GameObject channelController) {
      Debug.Log (this.name + " channel Init start.");
    }

    public virtual void Login (Action<int> callback) {
    }

    public virtual void Quit () {
    }
  }
}
