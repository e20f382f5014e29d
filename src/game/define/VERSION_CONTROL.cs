/*
 * Holds the app version strings for Android and iOS, both "162".
 */
namespace game.define
{ 
  using UnityEngine;

  public class VERSION_CONTROL : MonoBehaviour
  {
    public static string APP_VERSION_ANDROID = "162";
    public static string APP_VERSION_IOS = "162";
  }
}
