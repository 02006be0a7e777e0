/*
 * Base for list content managers. Subclasses override setContentList and itemUpdate, which do
 * nothing here, and share the protected contentList.
 */
using UnityEngine;

public class ExtendsListContentMane : MonoBehaviour {
    public MainGame mainC;
    public UIScroll uiScrollC; 
    protected GameObject[] contentList;
    
	void Awake () {
	
	}

	void Start () {
	
	}
	
	void Update () {
	
	}

    public virtual void setContentList(GameObject[] contentList){}
    public virtual void itemUpdate(GameObject content,int listID,int num){}

  
}
