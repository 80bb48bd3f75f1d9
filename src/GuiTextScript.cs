using System;
using UnityEngine;

/// <summary>
/// A points or trick-name label. It stays where it was placed until started, then drifts up,
/// fades out over LifeTime seconds and destroys itself.
/// </summary>
[Serializable]
public class GuiTextScript : MonoBehaviour
{
	public float Speed = 0.1f;
	public float LifeTime = 1f;
	private bool Moving;
	private float StartedAt;

	public virtual void StartMoving()
	{
		Moving = true;
		StartedAt = Time.time;
	}

	public virtual void Update()
	{
		if (!Moving) return;
		transform.position += Vector3.up * Speed * Time.deltaTime;
		float left = 1f - (Time.time - StartedAt) / LifeTime;
		GUIText label = GetComponent<GUIText>();
		Color col = label.color;
		col.a = Mathf.Clamp(left, 0f, 1f);
		label.color = col;
		if (left <= 0) Destroy(gameObject);
	}
}
