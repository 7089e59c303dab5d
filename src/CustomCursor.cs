/*
 * Swaps software cursor textures: menu texture while the start window is active, game texture
 * otherwise.
 */
using UnityEngine;

public class CustomCursor : MonoBehaviour
{
	public Texture2D cursorTexture;

	public Texture2D menuCursorTexture;

	public bool ccEnabled;

	private void Update()
	{
		// Each frame schedules another call to run 0.1 s later.
		Invoke("SetCustomCursor", 0.1f);
	}

	private void SetCustomCursor()
	{
		if (!GameController.getInstance.startWindow.activeSelf)
		{
			Cursor.SetCursor(cursorTexture, Vector2.zero, CursorMode.ForceSoftware);
		}
		else
		{
			Cursor.SetCursor(menuCursorTexture, Vector2.zero, CursorMode.ForceSoftware);
		}
		ccEnabled = true;
	}
}
