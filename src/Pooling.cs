/*
 * Recycles instances of one template: objects move between an active and an inactive list instead
 * of being destroyed, and a new instance is made when no inactive one is left. SetupPool must run
 * first because it creates both lists.
 */
using UnityEngine;
using System.Collections.Generic;

public class Pooling : MonoBehaviour 
{
	[SerializeField]
	private List<GameObject> _activeObjects;
	[SerializeField]
	private List<GameObject> _inactiveObjects;

	[SerializeField]
	private bool resizable;

	[SerializeField]
	private GameObject _template;
	
	public void SetupPool(int preloadAmount, GameObject template, bool resizable) //Call this on the first frame the object that uses this class is active
	{
		_activeObjects = new List<GameObject>();
		_inactiveObjects = new List<GameObject>();

		_template = template;
		this.resizable = resizable;
		for (int count = 0; count < preloadAmount; count ++)
		{
			AddObject(false);
		}
	}

	
	public GameObject GetObject()
	{
		GameObject go;
		if (_inactiveObjects.Count > 0)
		{
			// Reuses the first inactive object and moves it from the front of the inactive list to
			// the active list.
			go = _inactiveObjects[0];
            _inactiveObjects.Remove(go);
			_activeObjects.Add(go);
			go.SetActive(true);
		}
		else
		{
            go = AddObject(true);
		}
        go.SetActive(true);
		return go;
	}

    GameObject AddObject(bool active)
    {
        // The template needs a FloorPiece component, which is given this pool as its parent pool;
        // each instance is parented under the pool's transform.
        GameObject temp = (GameObject)Instantiate(_template, Vector2.zero, new Quaternion());
        temp.GetComponent<FloorPiece>().myParentPool = this;
        temp.SetActive(active);
        if(active)
			_activeObjects.Add(temp);
		else
			_inactiveObjects.Add(temp);
        temp.transform.parent = transform;
        return temp;
    }

    public void DeactiveObject(GameObject ob)
	{
		for (int count = 0; count < _activeObjects.Count; count ++)
		{
			if(_activeObjects[count] == ob)
			{
				ob.SetActive(false);
				_inactiveObjects.Add(ob);
				_activeObjects.Remove(ob);
			}
		}
	}

	public void WipePool()
	{
		// Runs backwards so RemoveAt does not shift entries that have not been visited yet.
		for (int count = _activeObjects.Count - 1; count >= 0; count--)
		{
			GameObject ob = _activeObjects[count];
			ob.SetActive(false);
			_inactiveObjects.Add(ob);
			_activeObjects.RemoveAt(count);
		}
	}
}
