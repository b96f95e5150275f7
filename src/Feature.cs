/*
 * Base for feature settings: Update stores a new dictionary and marks it unparsed. Subclass
 * getters call InitIfNotReady, so Init parses that dictionary once, on the next read.
 */
using System.Collections.Generic;

public abstract class Feature
{
  protected Dictionary<string, object> _data;
  protected bool _isReady;

  protected static void NotifyBugsnagIfInvalid(string message, bool isValid)
  {
    if (!isValid)
    {
      Bugsnag.Notify(new System.Exception(message));
    }
  }

  protected void InitIfNotReady()
  {
    if (!_isReady)
    {
      Init();
      _isReady = true;
    }
  }

  public void Update(Dictionary<string, object> data)
  {
    _data = data;
    _isReady = false;
  }

  protected abstract void Init();
}
