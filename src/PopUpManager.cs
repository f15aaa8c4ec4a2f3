/*
 * Lazily created singleton that tracks open popup transforms. Popups register through addView and
 * unregister through removeView, and getViewCount tells how many are open. OnAdded and OnRemoved
 * fire for each single add or remove.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class PopUpManager
{
    public event Action<Transform> OnRemoved;
    public event Action<Transform> OnAdded;
    private PopUpManager() {}
    private static PopUpManager m_instance = null;
	
	List<Transform> viewList  = new List<Transform>();

    public static PopUpManager Instance
    {
        get
        {
            if (m_instance == null) {
                m_instance = new PopUpManager();
            }
            return m_instance;
        }
    }

	/// <summary>
	/// Empties the list without raising OnRemoved.
	/// </summary>
	public void removeAll(){
		viewList.Clear();
	}

	public void removeView(Transform view){

		foreach(Transform child in viewList)
		{
			// Breaks right after Remove, since continuing a foreach over a changed list throws; a
			// view not in the list is ignored.
			if(child == view)
			{
				viewList.Remove(view);

				if(OnRemoved != null)
				{
					OnRemoved(view);
				}
				break;
			}
		}
	}

	public void addView(Transform view){

		// Duplicates are allowed, and each removeView call drops only one copy.
		viewList.Add(view);

		if(OnAdded != null)
		{
			OnAdded(view);
		}
	}

	public int getViewCount(){
		return viewList.Count;
	}

}
