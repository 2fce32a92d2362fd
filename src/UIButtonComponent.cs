/*
 * Lets other code react to a click on this object in three ways: with the sender GameObject, with
 * a stored number, or with a stored string. Each AddCallback overload records the delegate in a
 * private list and subscribes it to the matching event, so ClearCallbacks can later unsubscribe
 * exactly those delegates. OnClick raises every event that has subscribers. The number and string
 * are one value per component, so each add overwrites the one before.
 */
using UnityEngine;
using System.Collections.Generic;
[AddComponentMenu("NGUI/Taldeto Comp/UIButtonComponent")]
public class UIButtonComponent : MonoBehaviour {
	public	delegate	void	OnClickCallback(GameObject a_Sender);
	
	public	event		OnClickCallback			OnClickEvent;
	
	public	delegate	void	OnClickCallbackWithNumber(int index);
	
	public	event		OnClickCallbackWithNumber	OnClickEventIndexed;
	
	public	delegate	void	OnClickCallbackWithString(string aString);
	
	public	event		OnClickCallbackWithString	OnClickEventStringed;
	
	private	IList<OnClickCallback>		m_ListWithCallbacks;

	private	IList<OnClickCallbackWithNumber> m_ListWithIndexedCallbacks;
	
	private	IList<OnClickCallbackWithString> m_ListWithStringCallbacks;

	/// <summary>
	/// Shared by all indexed callbacks, and the last add wins: adding with 3 and then with 5 makes
	/// every indexed handler receive 5.
	/// </summary>
	private int m_CallbackInt;
	private string m_CallbackString;
	
	/// <summary>
	/// Raises the events in a fixed order: sender, then number, then string. An event with no
	/// subscribers is skipped.
	/// </summary>
	public	void	OnClick()
	{
		if (OnClickEvent != null)
		{
			OnClickEvent(gameObject);
		}

		if (OnClickEventIndexed != null)
		{
			OnClickEventIndexed(m_CallbackInt);
		}

		if (OnClickEventStringed != null)
		{
			OnClickEventStringed(m_CallbackString);
		}
	}
	
	public	void	AddCallback(OnClickCallback a_Callback)
	{
		if (m_ListWithCallbacks == null)
		{
			m_ListWithCallbacks = new	List<OnClickCallback>(1);
		}
		
		m_ListWithCallbacks.Add(a_Callback);
		OnClickEvent += a_Callback;
	}

	public void AddCallback( OnClickCallbackWithNumber a_Callback , int aNumber )
	{
		if ( m_ListWithIndexedCallbacks == null )
		{
			m_ListWithIndexedCallbacks = new List<OnClickCallbackWithNumber>(1);
		}

		m_ListWithIndexedCallbacks.Add(a_Callback);
		OnClickEventIndexed += a_Callback;
		m_CallbackInt = aNumber;
	}

	public void AddCallback( OnClickCallbackWithString aCallback , string aString )
	{
		if ( m_ListWithStringCallbacks == null )
			m_ListWithStringCallbacks = new List<OnClickCallbackWithString>(1);

		m_ListWithStringCallbacks.Add(aCallback);
		OnClickEventStringed += aCallback;
		m_CallbackString = aString;
	}

	/// <summary>
	/// Removes only the delegates added through AddCallback, and handlers attached with += directly
	/// on the events stay subscribed. The stored number and string are kept.
	/// </summary>
	public	void	ClearCallbacks()
	{
		if (m_ListWithCallbacks != null)
		{
			foreach (OnClickCallback	callToRemove in m_ListWithCallbacks)
			{
				OnClickEvent -= callToRemove;
			}
			
			m_ListWithCallbacks.Clear();
		}

		if ( m_ListWithIndexedCallbacks != null )
		{
			foreach( OnClickCallbackWithNumber cCallBack in m_ListWithIndexedCallbacks )
				OnClickEventIndexed -= cCallBack;
			m_ListWithIndexedCallbacks.Clear();
		}

		if ( m_ListWithStringCallbacks != null )
		{
			foreach ( OnClickCallbackWithString cCallBackS in m_ListWithStringCallbacks )
				OnClickEventStringed -= cCallBackS;
			m_ListWithStringCallbacks.Clear();
		}
	}
}
