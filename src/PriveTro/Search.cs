/*
 * Finds the GameObject nearest to a Transform or point, or in one case the furthest, from a tag
 * lookup or a supplied collection; it also offers array membership checks. Each search collects
 * the non-null candidates into a list and sorts it ascending by Vector3.Distance to the reference.
 * It then returns the first element, or the last one for the furthest. The multi-tag overload
 * merges the tag results and hands them to the list-with-exclude overload. An empty result gives
 * null. The StateCheck overloads scan linearly and stop at the first match.
 */
using UnityEngine;
using System.Collections.Generic;

namespace PriveTro{
public class Search
{
public Search(){}

public static GameObject ClosestGameObject(Transform ClosestTo, string searchTag)
{
// The whole list is sorted so that index 0 holds the nearest object. List.Sort is unstable, so
// among equally distant objects the one returned is not fixed.
List <Transform> searchList = new List<Transform>();
searchList.Clear();
// Unity returns only active objects here and throws if the tag is not defined in the project.
GameObject[] taggedObjects = GameObject.FindGameObjectsWithTag(searchTag);
foreach(GameObject candidate in taggedObjects)
	{
			if (candidate!=null){
			searchList.Add(candidate.transform);}
	}
searchList.Sort( 
		        delegate (Transform t1, Transform t2)
			{
		        return Vector3.Distance(t1.position, ClosestTo.position).CompareTo(Vector3.Distance(t2.position, ClosestTo.position));
		        });


// The list is empty only when no tagged object was found, which is the one case that returns null.
if (searchList.Count > 0){
return searchList[0].gameObject;}
else{return null;}
}


/// <summary>
/// Same search as the overload above, but it also reports the winner's distance. When nothing is
/// found, distance is set to 0, so callers must check the returned object rather than the distance.
/// </summary>
public static GameObject ClosestGameObject(Transform ClosestTo, string searchTag, out float distance)
{
List <Transform> searchList = new List<Transform>();
searchList.Clear();
GameObject[] taggedObjects = GameObject.FindGameObjectsWithTag(searchTag);
foreach(GameObject candidate in taggedObjects)
	{
			if (candidate!=null){
			searchList.Add(candidate.transform);}
	}
searchList.Sort( 
		        delegate (Transform t1, Transform t2)
			{
		        return Vector3.Distance(t1.position, ClosestTo.position).CompareTo(Vector3.Distance(t2.position, ClosestTo.position));
		        });


if (searchList.Count > 0){
GameObject closestObject = searchList[0].gameObject;
// The distance is computed again for the chosen element, because the sort delegate keeps none of
// its values.
distance = Vector3.Distance(searchList[0].position, ClosestTo.position);
return closestObject;}
else{distance = 0; return null;}
}


public static GameObject ClosestGameObject(Transform ClosestTo, GameObject[] searchList)
{if (searchList.Length > 0){
List <Transform> searchListSorted = new List<Transform>();
searchListSorted.Clear();

foreach(GameObject candidate in searchList)
	{
			if (candidate!=null){
			searchListSorted.Add(candidate.transform);}
	}
searchListSorted.Sort( 
		        delegate (Transform t1, Transform t2)
			{
		        return Vector3.Distance(t1.position, ClosestTo.position).CompareTo(Vector3.Distance(t2.position, ClosestTo.position));
		        });


if (searchListSorted.Count > 0){
return searchListSorted[0].gameObject;}
else{return null;}

}
else
{return null;}
}


/// <summary>
/// Candidates are compared with exclude by GetInstanceID, so exclude must be non-null once any
/// non-null candidate is seen. Iteration runs over a ToArray copy of the list.
/// </summary>
public static GameObject ClosestGameObject(Transform ClosestTo, List<GameObject> searchList, GameObject exclude)
{if (searchList.Count > 0){
List <Transform> searchListSorted = new List<Transform>();
searchListSorted.Clear();

foreach(GameObject candidate in searchList.ToArray())
	{
			if (candidate!=null && candidate.gameObject.GetInstanceID()!=exclude.GetInstanceID()){
			searchListSorted.Add(candidate.transform);}
	}
searchListSorted.Sort( 
		        delegate (Transform t1, Transform t2)
			{
		        return Vector3.Distance(t1.position, ClosestTo.position).CompareTo(Vector3.Distance(t2.position, ClosestTo.position));
		        });


if (searchListSorted.Count > 0){
return searchListSorted[0].gameObject;}
else{return null;}

}
else
{return null;}
}

public static GameObject ClosestGameObject(Vector3 ClosestTo, List<GameObject> searchList)
{if (searchList.Count > 0){
List <Transform> searchListSorted = new List<Transform>();
searchListSorted.Clear();

foreach(GameObject candidate in searchList.ToArray())
	{
			if (candidate!=null){
			searchListSorted.Add(candidate.transform);}
	}
searchListSorted.Sort( 
		        delegate (Transform t1, Transform t2)
			{
		        return Vector3.Distance(t1.position, ClosestTo).CompareTo(Vector3.Distance(t2.position, ClosestTo));
		        });


if (searchListSorted.Count > 0){
return searchListSorted[0].gameObject;}
else{return null;}

}
else
{return null;}
}


public static GameObject ClosestGameObject(Vector3 ClosestTo, string searchTag)
{ GameObject[] taggedObjects = GameObject.FindGameObjectsWithTag(searchTag);
if (taggedObjects.Length > 0){
List <Transform> searchListSorted = new List<Transform>();
searchListSorted.Clear();

foreach(GameObject candidate in taggedObjects)
	{
			if (candidate!=null){
			searchListSorted.Add(candidate.transform);}
	}
searchListSorted.Sort( 
		        delegate (Transform t1, Transform t2)
			{
		        return Vector3.Distance(t1.position, ClosestTo).CompareTo(Vector3.Distance(t2.position, ClosestTo));
		        });


if (searchListSorted.Count > 0){
return searchListSorted[0].gameObject;}
else{return null;}

}
else
{return null;}
}

/// <summary>
/// Returns positions instead of objects, nearest first. For example, with the reference at the
/// origin and objects at x=5, x=1 and x=3, the result is {(1,0,0), (3,0,0), (5,0,0)}.
/// </summary>
public static Vector3[] ClosestGameObjects(Vector3 ClosestTo, string searchTag)
{ GameObject[] taggedObjects = GameObject.FindGameObjectsWithTag(searchTag);
if (taggedObjects.Length > 0){
List <Vector3> searchListSorted = new List<Vector3>();
searchListSorted.Clear();

foreach(GameObject candidate in taggedObjects)
	{
			if (candidate!=null){
			searchListSorted.Add(candidate.transform.position);}
	}
searchListSorted.Sort( 
		        delegate (Vector3 t1, Vector3 t2)
			{
		        return Vector3.Distance(t1, ClosestTo).CompareTo(Vector3.Distance(t2, ClosestTo));
		        });


if (searchListSorted.Count > 0){
return searchListSorted.ToArray();}
else{return null;}

}
else
{return null;}

}




public static GameObject ClosestGameObject(Transform ClosestTo, string searchTag, GameObject exclude)
{
List <Transform> searchList = new List<Transform>();
searchList.Clear();
GameObject[] taggedObjects = GameObject.FindGameObjectsWithTag(searchTag);
foreach(GameObject candidate in taggedObjects)
	{
			// If exclude is the only tagged object, the list stays empty and the method returns
			// null.
			if (candidate!=null && candidate.gameObject.GetInstanceID() != exclude.GetInstanceID()){
			searchList.Add(candidate.transform);}
	}
searchList.Sort( 
		        delegate (Transform t1, Transform t2)
			{
		        return Vector3.Distance(t1.position, ClosestTo.position).CompareTo(Vector3.Distance(t2.position, ClosestTo.position));
		        });


if (searchList.Count > 0){
return searchList[0].gameObject;
}
else{return null;}
}




public static GameObject ClosestGameObject(Transform ClosestTo, string[] searchTags, GameObject exclude)
{
List <GameObject> searchListA = new List<GameObject>();
searchListA.Clear();

// Tags are queried in order and their results appended. A tag repeated in searchTags adds the same
// objects twice, which does not change which one is nearest.
for(uint i = 0; i < searchTags.Length; i++)
	{
	GameObject[] taggedObjects = GameObject.FindGameObjectsWithTag(searchTags[i]);
	searchListA.AddRange(taggedObjects);
	}


return ClosestGameObject(ClosestTo, searchListA, exclude);
}


public static GameObject FurthestGameObject(Vector3 ClosestTo, string searchTag)
{ GameObject[] taggedObjects = GameObject.FindGameObjectsWithTag(searchTag);
if (taggedObjects.Length > 0){
List <Transform> searchListSorted = new List<Transform>();
searchListSorted.Clear();

foreach(GameObject candidate in taggedObjects)
	{
			if (candidate!=null){
			searchListSorted.Add(candidate.transform);}
	}
searchListSorted.Sort( 
		        delegate (Transform t1, Transform t2)
			{
		        return Vector3.Distance(t1.position, ClosestTo).CompareTo(Vector3.Distance(t2.position, ClosestTo));
		        });


if (searchListSorted.Count > 0){
// The sort is ascending, so the last element is the one furthest from the reference point.
return searchListSorted[searchListSorted.Count-1].gameObject;}
else{return null;}

}
else
{return null;}
}





// Searching States
//
// This is most commonly used to determine if a certain State, or values are currently active
// on a certain script in order to trigger changes or toggle behavior
//
// All these functions under StateCheck essientially do the same thing, but with different variable - types
//
//  CURRENT FUNCTION ARGUMENTS AND DEFINITONS
//
//  - Pass an array of  value, and an instance of that value to check if the instance of value is in the array or not:
//
//
//  bool StateCheck (object[] array, object stateInstance);
//  bool StateCheck (int[] array, int stateInstance);
//  bool StateCheck (int[] array, int stateInstance, out int index);
//  bool StateCheck (float[] array, float stateInstance);
//  bool StateCheck (bool[] array, bool stateInstance);
//  bool StateCheck (Vector3[] array, Vector3 stateInstance); 
//

public static bool StateCheck (object[] array, object stateInstance){
	for (int i = 0; i < array.Length; i++){
		// For object arrays, == compares references. Two separately boxed equal values, such as
		// two boxed 3s, do not match.
		if(array[i] == stateInstance){
		return true;
		}
	}
return false;}

public static bool StateCheck (int[] array, int stateInstance){
	for (int i = 0; i < array.Length; i++){
		if(array[i] == stateInstance){
		return true;
		}
	}
return false;}


public static bool StateCheck (int[] array, int stateInstance,out int index){
	for (int i = 0; i < array.Length; i++){
		if(array[i] == stateInstance){
		index=i;
		return true;
		}
	}
// A miss sets index to 0, the same value as a match at position 0, so the bool result must be
// checked first.
index=0;
return false;}

public static bool StateCheck (float[] array, float stateInstance){
	for (int i = 0; i < array.Length; i++){
		// Float comparison is exact, so values that differ only by rounding do not match.
		if(array[i] == stateInstance){
		return true;
		}
	}
return false;}

public static bool StateCheck (bool[] array, bool stateInstance){
	for (int i = 0; i < array.Length; i++){
		if(array[i] == stateInstance){
		return true;
		}
	}
return false;}

public static bool StateCheck (Vector3[] array, Vector3 stateInstance){
	for (int i = 0; i < array.Length; i++){
	// Unity's Vector3 == counts vectors as equal when they are very close, so this also matches
	// near-identical positions.
	if(array[i] == stateInstance){
	return true;
		}
	}
return false;}












}}
