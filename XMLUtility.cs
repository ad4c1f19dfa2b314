/*
 * Looks up values in nested XMLNode hashes by '>'-separated paths; the typed getters share
 * GetObject and return null when the found value has another type. A segment that hits an Array
 * makes the next segment an integer index, so "items>2>name" reads current["items"], takes element
 * 2, then its "name".
 */
using System;
using Boo.Lang;
using UnityEngine;

[Serializable]
public class XMLNode : Hash {

	public XMLNodeList GetNodeList(string path) {
		return this.GetObject(path) as XMLNodeList;
	}

	public XMLNode GetNode(string path) {
		return this.GetObject(path) as XMLNode;
	}

	public string GetValue(string path) {
		return this.GetObject(path) as string;
	}

	//Gets a node / variable
	private object GetObject(string path) {
		string[] ar = path.Split(">"[0]);
		XMLNode current = this;
		XMLNodeList nodeList = null;
		bool prevArray = false;
		object obj = null;
		for (int i = 0; i < ar.Length; i++) {
			if (prevArray) {
				// The element is cast to XMLNode so that later segments can look up keys in it.
				object result = nodeList[UnityScript.Lang.UnityBuiltins.parseInt(ar[i])];
				current = (XMLNode)result;
				obj = result;
				prevArray = false;
				continue;
			}
			obj = current[ar[i]];
			if (obj is UnityScript.Lang.Array) {
				nodeList = (XMLNodeList)obj;
				prevArray = true;
				continue;
			}

			//if we are not at the target node
			if (i != ar.Length - 1) {
				string truncatedPath = String.Empty;
				for (int j = 0; j <= i; j++)
					truncatedPath += ">" + ar[j]; //we dont need to handle erroneous strings
				// A non-list value found before the last segment ends the walk early; it is logged
				// and returned.
				Debug.Log("xml path search truncated. Wanted: " + path + " got: " + truncatedPath);
			}
			return obj;
		}
		// Reached when the path ends on a list, which is returned, or on an index, which returns
		// the indexed node.
		return prevArray ? (object)nodeList : current;
	}

}

[Serializable]
public class XMLNodeList : UnityScript.Lang.Array {}
