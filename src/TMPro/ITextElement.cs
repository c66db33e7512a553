/*
 * Contract for text elements: expose a shared material, rebuild on a canvas update, and return an
 * instance ID.
 */
using UnityEngine;
using UnityEngine.Serialization;
using UnityEngine.UI;

namespace TMPro {
  public interface ITextElement {
    Material sharedMaterial { get; }
    void Rebuild (CanvasUpdate update);
    int GetInstanceID ();
  }
}
