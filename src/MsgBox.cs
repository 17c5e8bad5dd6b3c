/*
 * Shows a one-use message box: a prefab is loaded from Resources once, copied under the given
 * canvas, and a MsgViewer added to the copy wires its ok, cancel and quit buttons to the caller's
 * callbacks. Every button listener added here destroys the box.
 */
using UnityEngine;
using UnityEngine.UI;

public delegate void callback();

public static class MsgBox {

    const string path = "prefab/UI/msgBox";

    private static GameObject msgBoxGo;

    /// <summary>
    /// A static constructor runs before the first use of MsgBox, so the prefab is loaded a single
    /// time and shared by every box.
    /// </summary>
    static MsgBox()
    {
        msgBoxGo = Resources.Load<GameObject>(path);
    }


    public static void newMsgBox(Transform canvas,string text,callback ok = null, callback cancel=null )
    {
        // The viewer is added at runtime, so the prefab need not carry it. SetFunction finds the
        // buttons, so it must follow.
        MsgViewer viewer = GameObject.Instantiate(msgBoxGo, canvas).AddComponent<MsgViewer>();
        viewer.SetFunction(text, ok, cancel);
    }

}



public class MsgViewer : MonoBehaviour
{
    struct UIs
    {
        public UnityEngine.UI.Button ok, cancel, quit;

		public UnityEngine.UI.Text msg;

		/// <summary>
		/// Children are looked up by name, so the prefab needs ok, cancel, quit and
		/// contentBox/Text.
		/// </summary>
		public UIs (Transform root)
		{
            ok = root.Find (@"ok").GetComponent<UnityEngine.UI.Button> ();
			cancel = root.Find (@"cancel").GetComponent<UnityEngine.UI.Button> ();
			quit = root.Find (@"quit").GetComponent<UnityEngine.UI.Button> ();
			msg = root.Find (@"contentBox").Find (@"Text").GetComponent <Text>();
		}
	}

	private UIs uis;
     
    public void SetFunction(string text, callback ok, callback cancel)
    {
        uis = new UIs(transform);
        uis.msg.text = text;
        // With no ok callback the box is a one-button notice: cancel is hidden and gets no
        // listener, and ok moves to x = 0, keeping its height.
        if (ok == null)
        {
            uis.ok.onClick.AddListener(() =>
            {
            Destroy(gameObject);
            });

            uis.quit.onClick.AddListener(() => {
                Destroy(gameObject);
            });
            uis.cancel.gameObject.SetActive(false);
            uis.ok.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, uis.ok.GetComponent<RectTransform>().anchoredPosition.y);
        }else
        {

            uis.ok.onClick.AddListener(() =>
            {
                ok();
                Destroy(gameObject);
            });
            // A missing cancel callback just closes the box; a given one runs on both cancel and
            // quit before closing.
            if (cancel == null)
            {
                uis.cancel.onClick.AddListener(() =>
                {
                    Destroy(gameObject);
                });

                uis.quit.onClick.AddListener(() => {
                    Destroy(gameObject);
                });
            }else
            {
                uis.cancel.onClick.AddListener(() =>
                {
                    cancel();
                    Destroy(gameObject);
                });

                uis.quit.onClick.AddListener(() => {
                    cancel();
                    Destroy(gameObject);
                });
            }

        }
    }


}
