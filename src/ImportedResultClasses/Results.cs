/*
 * Plain containers for result data: per-node displacements and, per element, arrays of elastic
 * line, internal force, bending moment and torsion values, each keyed by an integer ID.
 */
using System.Collections.Generic;

using UnityEngine;
/// <summary>
/// Marked Serializable with public fields, so Unity's JsonUtility can fill it; none of the arrays
/// has a fixed length.
/// </summary>
[System.Serializable]
public class ImportedResults
{
	
	public List<ImportedResultClasses.Node>		Nodes = new List<ImportedResultClasses.Node>();
	public List<ImportedResultClasses.Element>		Elements = new List<ImportedResultClasses.Element>();
}
namespace ImportedResultClasses
{
	[System.Serializable]
	public class Node
	{
		public int			ID;
		public float[]		NodalDisplacements;
	}
	[System.Serializable]
	public class Element
	{
		public int 			ID;
		public float[]		ElasticLineX;
		public float[]		ElasticLineY;
		public float[]		ElasticLineZ;
		public float[]		NormalForce;
		public float[]		ShearForceY;
		public float[]		ShearForceZ;
		public float[]		BendingMomentY;
		public float[]		BendingMomentZ;
		public float[]		Torsion;
	}
}
