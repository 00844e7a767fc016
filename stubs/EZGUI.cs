// Stand-in for the EZ GUI controls: scroll lists and their items, texts and buttons. Every control
// here carries its own Text; nothing is drawn.
using System.Collections.Generic;
using UnityEngine;

public interface IUIListObject
{
	Transform transform { get; }
}

public class SpriteText : MonoBehaviour
{
	public string Text = string.Empty;
	public float characterSize = 1;
	public void SetCharacterSize(float size) { characterSize = size; }
}

public class UIListItemContainer : SpriteText, IUIListObject { }

public class UIButton : SpriteText
{
	public AudioSource soundOnClick;
	public MonoBehaviour scriptWithMethodToInvoke;
	public string methodToInvoke;

	// A click: the sound plays and the method is invoked by name.
	public void Click()
	{
		if (soundOnClick) soundOnClick.Play();
		scriptWithMethodToInvoke.SendMessage(methodToInvoke);
	}
}

public class UIBtnChangePanel : UIButton { }

public class UIScrollList : MonoBehaviour
{
	List<IUIListObject> items = new List<IUIListObject>();

	public int Count { get { return items.Count; } }
	public IUIListObject GetItem(int index) { return items[index]; }
	public IUIListObject CreateItem(GameObject prefab) { return CreateItem(prefab, null); }

	public IUIListObject CreateItem(GameObject prefab, string text)
	{
		GameObject go = (GameObject)Instantiate(prefab);
		go.transform.parent = transform;
		IUIListObject item = (IUIListObject)go.GetComponent(typeof(IUIListObject));
		if (text != null) ((SpriteText)item).Text = text;
		items.Add(item);
		return item;
	}

	// An index out of range is ignored.
	public void RemoveItem(int index, bool destroy)
	{
		if (index < 0 || index >= items.Count) return;
		if (destroy) Destroy(((Component)items[index]).gameObject);
		items.RemoveAt(index);
	}

	public void ClearList(bool destroy)
	{
		while (Count > 0) RemoveItem(0, destroy);
	}
}
