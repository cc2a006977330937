using UnityEngine;

/// <summary>
/// Base of the UI views: finds children by path and shows, hides or destroys the view's GameObject.
/// </summary>
public class BaseView : MonoBehaviour
{
    public T Find<T>(string path)
    {
        return transform.Find(path).GetComponent<T>();
    }

    public GameObject Find(string path)
    {
        return transform.Find(path).gameObject;
    }

    public void Show()
    {
        Show(true);
    }

    public void Show(bool show)
    {
        gameObject.SetActive(show);
    }

    public void Destroy()
    {
        Destroy(gameObject);
    }
}
