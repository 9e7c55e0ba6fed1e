/*
 * Describes the objects a spawn table can create: each TableObject names a group, lists one or
 * more resource paths, and holds the minimum and maximum count to create. _EditorFillCollection
 * builds the default set of 15 groups, all with counts of zero and no random scale, to be edited
 * afterwards. At spawn time GetPath picks one path at random and GetCreateCount picks how many to
 * create.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class TableObjectCollection
{
	#region Constants
	private const string _miniChupsGroupName = "MiniChups";
	private const string _shardGroupName = "Shard";
	private const string _gumGroupName = "Gum";
	private const string _chocolateGroupName = "Chocolate";
	private const string _elksGroupName = "Elks";
	private const string _hayGroupName = "Hay Churka";
	private const string _snowmanGroupName = "Snowman";
	private const string _ufoBadGroupName = "UFOBad";
	private const string _ufoGoodGroupName = "UFOGood";
	private const string _baloonGroupName = "Baloon";
	private const string _blueAnimalGroupName = "BlueAnimal";
	private const string _penguinGroupName = "Penguin";
	private const string _yellowOctopusGroupName = "YellowOctopus";
	private const string _bombGroupName = "Bomb";
	private const string _gentlemanGroupName = "Gentleman";
	
	private const string _blueAnimalPath = "Animals/BlueAnimal";
	private const string _penguinPath = "Animals/PenguinBase";
	private const string _yellowOctopusPath = "Animals/YellowOctopus";
	private const string _bombPath = "Animals/Bomb";
	private const string _gentlemanPath = "Animals/Gentleman";

	private const string _miniChupsPath = "Bonus/MiniChups0";
	private const string _shardPath = "GalraliaFragments/GalraliaFragment0";
	private const string _gumPath = "Bonus/Gum0";
	private const string _chocolatePath = "Bonus/Chocolate0";

	private const string _elksPath = "Environment/Elka/Elka";
	/// <summary>
	/// The hay group is the only one given several paths; GetPath chooses among the three.
	/// </summary>
	private readonly List<string> _hayPath = new List<string>() { "Environment/House/Chock", "Environment/House/Hay", "Environment/House/Log" };
	private const string _snowmanPath = "Environment/Snowman/Snowman";
	private const string _ufoBadPath = "Environment/UFO/UFOBad";
	private const string _ufoGoodPath = "Environment/UFO/UFOGood";
	private const string _baloonPath = "Environment/Baloon/Baloon0";
	#endregion

	#region Public Fields
	public List<TableObject> Objects;
	#endregion
	public TableObjectCollection() { }

	#region Editor Functions
	public void _EditorFillCollection()
	{
		Objects = new List<TableObject>();

		Objects.Add(new TableObject(_blueAnimalGroupName, _blueAnimalPath));
		Objects.Add(new TableObject(_yellowOctopusGroupName, _yellowOctopusPath));
		Objects.Add(new TableObject(_penguinGroupName, _penguinPath));
		Objects.Add(new TableObject(_bombGroupName, _bombPath));
		Objects.Add(new TableObject(_gentlemanGroupName, _gentlemanPath));

		Objects.Add(new TableObject(_miniChupsGroupName, _miniChupsPath));
		Objects.Add(new TableObject(_shardGroupName, _shardPath));
		Objects.Add(new TableObject(_gumGroupName, _gumPath));
		Objects.Add(new TableObject(_chocolateGroupName, _chocolatePath));
		Objects.Add(new TableObject(_elksGroupName, _elksPath));
		// Uses the List overload, so the group holds this collection's _hayPath list itself
		// instead of a new list.
		Objects.Add(new TableObject(_hayGroupName, _hayPath));
		Objects.Add(new TableObject(_snowmanGroupName, _snowmanPath));
		Objects.Add(new TableObject(_ufoBadGroupName, _ufoBadPath));
		Objects.Add(new TableObject(_ufoGoodGroupName, _ufoGoodPath));
		Objects.Add(new TableObject(_baloonGroupName, _baloonPath));
	}
	#endregion

	public int GetObjectsCount() { return Objects.Count; }
}

[Serializable]
public class TableObject
{
	public List<string> Paths;
	public int MaxCount;
	public int MinCount;
	public string objName;
	public bool IsRandomScale;

	public TableObject(string newName,params string [] pathList)
	{
		// params lets a single path be passed as one string; the paths are placed in a new list.
		Paths = pathList.ToList();
		MaxCount = 0;
		MinCount = 0;
		objName = newName;
		IsRandomScale = false;
	}

	public TableObject(string newName, List<string> pathList)
	{
		Paths = pathList;
		MaxCount = 0;
		MinCount = 0;
		objName = newName;
		IsRandomScale = false;
	}

	public TableObject()
	{
		
	}

	public string GetPath()
	{
		string res = string.Empty;  
		// Returns an empty string when Paths is null; otherwise one entry chosen uniformly, since
		// the integer Range excludes Paths.Count.
		if(Paths != null)
			res = Paths[UnityEngine.Random.Range(0, Paths.Count)];
		return res;
	}

	public int GetCreateCount()
	{
		// The integer Range excludes its upper bound, hence the +1: MinCount 1 and MaxCount 3 give
		// 1, 2 or 3, while the defaults of 0 and 0 always give 0.
		return UnityEngine.Random.Range(MinCount,MaxCount+1);
	}
}
