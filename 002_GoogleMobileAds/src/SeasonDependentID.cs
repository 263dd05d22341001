/*
 * Pairs a content id with the seasons in which it is active. Equals compares the id by string
 * equality and is an overload, not an override of object.Equals.
 */
using UnityEngine;
using System;


[Serializable]
public class SeasonDependentID
{
	[SerializeField]
	protected string	id;

	[SerializeField]
	protected Season[]	allowedSeasons;



	public bool			Equals							(string _id)
	{
		return id.Equals(_id);
	}

	public bool			IsActive						(Season _season)
	{
		return Array.Exists(allowedSeasons,
			delegate(Season element)
		{
			return element == _season;
		});
	}
}
