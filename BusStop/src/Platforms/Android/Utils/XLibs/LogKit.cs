/*
 * Declares LogKit with a private constructor and no other members.
 */
namespace BusStop.Platforms.Android.Utils.XLibs;

  public class LogKit
  {

    private LogKit()
    {

    }
  }
