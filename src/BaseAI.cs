/*
 * Base behaviour whose SetAIActive does nothing unless a subclass overrides it.
 */
using UnityEngine;

public class BaseAI : MonoBehaviour
{
	public virtual void SetAIActive(bool active)
	{

	}
}
