/*
 * Static lookup helpers for NGUI scenes: they find objects by name, active or not, and fetch typed
 * widgets from them, logging a line on misses. They also attach arbitrary data to an object
 * through a UIUserData component.
 */
using UnityEngine;

public class NGUI_Utility
{
    /// <summary>
    /// GameObject.Find sees only active objects; a miss is logged and returns null.
    /// </summary>
    private static GameObject FindGameObject(string a_Name)
    {
        GameObject gameObject = GameObject.Find(a_Name);

        if (gameObject == null)
        {
            Debug.Log("Could not find GameObject " + a_Name);
        }

        return gameObject;
    }

    /// <summary>
    /// The search includes inactive objects and a_Parent itself. It returns the first name match in
    /// the order GetComponentsInChildren gives, or null.
    /// </summary>
    public static GameObject FindChildObjectIncludeInactive(GameObject a_Parent, string a_ChildName)
    {
        Transform[] transforms = a_Parent.GetComponentsInChildren<Transform>(true);

        foreach (Transform transform in transforms)
        {
            if (transform.name == a_ChildName)
            {
                return transform.gameObject;
            }
        }

        return null;
    }

    public static T FindWidget<T>(string a_GameObjectName) where T : MonoBehaviour
    {
        // A missing object is logged and gives null.
        GameObject gameObject = FindGameObject(a_GameObjectName);
        T t = gameObject == null ? null : gameObject.GetComponent<T>();
        if (t == null)
        {
            Debug.Log("Could not find Widget of type " + typeof(T) + " in GameObject " + a_GameObjectName);
        }

        return t;
    }
    
    public static T FindWidgetIncludeInactive<T>(string a_GameObjectName, GameObject a_Parent) where T : MonoBehaviour
    {
        // A missing child gives null, which the widget check logs.
        GameObject child = FindChildObjectIncludeInactive(a_Parent, a_GameObjectName);
        T t = child == null ? null : child.GetComponent<T>();
        if (t == null)
        {
            Debug.Log("Could not find Widget of type " + typeof(T) + " in GameObject " + a_GameObjectName + " child to " + a_Parent.name);
        }

        return t;
    }

    /// <summary>
    /// Unlike the other finders, this one logs nothing and returns every match on and below
    /// a_Parent.
    /// </summary>
    public static T[] FindWidgetsIncludeInactive<T>(GameObject a_Parent) where T : MonoBehaviour
    {
        return a_Parent.GetComponentsInChildren<T>(true);
    }

    /// <summary>
    /// Expects a UIUserData component, such as SetUserData adds.
    /// </summary>
    public static object GetUserData(GameObject a_GameObject)
    {
        return a_GameObject.GetComponent<UIUserData>().UserData;
    }

    /// <summary>
    /// Adds the component on first use and replaces any earlier data.
    /// </summary>
    public static void SetUserData(GameObject a_GameObject, object a_UserData)
    {
        UIUserData userData = a_GameObject.GetComponent<UIUserData>();
        if (userData == null)
        {
            userData = a_GameObject.AddComponent<UIUserData>();
        }

        userData.UserData = a_UserData;
    }
}
