/*
 * Declares a static Show3DUI entry point whose body is empty.
 */
using SELBETO;
using UnityEngine;
using UnityEngine.UI;

namespace SELBETO
{
public static class UIManagerExtension  {
  public static void Show3DUI()
  {
    
  }
}
}
