using System;

namespace GoogleMobileAds.Api
{
  /// <summary> Failed ad response args. </summary>
  public class AdFailedToLoadEventArgs : EventArgs
  {
    /// <summary> Gets or sets the message. </summary>
    public string Message { get; set; }
  }
}
