// Own mask component of the Miami icons: MiamiIconDrawer sets its size (3 x 9 for tall icons, 3 x 3 otherwise).
public class SpriteMask : UnityEngine.MonoBehaviour
{
	public UnityEngine.Vector2 size;
}
