/*
 * Keeps the model's scene objects, cross-sections and links in static collections shared by every
 * script, and keeps two dropdowns in step with them. Start finds the BeamSelector and
 * Cross_Sections dropdowns by name and subscribes handlers that append an option for each item
 * added to Beams or to a section collection. OnDestroy removes those handlers. PrintJsonTest logs
 * every beam's BeamProperties as one JSON object.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;

using UnityEngine;
using UnityEngine.UI;

using JSON_Export;
using static CS_Types;
 
[System.Serializable]    
public class ExportLists : MonoBehaviour
{
	public static List<GameObject>				Nodes = new List<GameObject>();
    /// <summary>
    /// Beams and the three section collections are observable so that additions reach the
    /// dropdowns; the plain lists raise no events.
    /// </summary>
    public static ObservableCollection<GameObject> Beams = new ObservableCollection<GameObject>();
    public static List<GameObject>				PointLoads = new List<GameObject>();
	public static List<GameObject>				Moment = new List<GameObject>();
    public static List<GameObject>				DistributedLoads = new List<GameObject>();

    public static ObservableCollection<Rectangular>	RectangularSections = new ObservableCollection<Rectangular>() ;
    public static ObservableCollection<Circular>		CircularSections = new ObservableCollection<Circular>();
    public static ObservableCollection<Generic>		GenericSections = new ObservableCollection<Generic>();

    public static List<Export_Links>			Links = new List<Export_Links>();

	/// <summary>
	/// Empties every list, for a restart: the scene's objects are gone with it.
	/// </summary>
	public static void Clear()
	{
		Nodes.Clear(); Beams.Clear(); PointLoads.Clear(); Moment.Clear(); DistributedLoads.Clear();
		RectangularSections.Clear(); CircularSections.Clear(); GenericSections.Clear(); Links.Clear();
	}

	/// <summary>
	/// Not serialized by Unity; both dropdowns are assigned in Start by looking up scene objects by
	/// name.
	/// </summary>
	[System.NonSerialized]
	public Dropdown	BeamSelector_Dropdown;
    [System.NonSerialized]
    public Dropdown	CS_Dropdown;

    // The handlers this instance adds to the static collections, kept to be removed when it goes.
    System.Collections.Specialized.NotifyCollectionChangedEventHandler beamsChanged, rectangularChanged, circularChanged, genericChanged;

    public void PrintJsonTest()
    {
        string  lists;

        // With no beams, TrimEnd strips the opening newline and the result is an empty array;
        // otherwise it removes the comma and newline that follow the last entry.
        lists = "{\n\"Beams\":[\n";

        foreach(GameObject g in Beams)
        {
            lists += JsonUtility.ToJson(g.GetComponent<BeamProperties>(), true);
            lists += ",\n";
        }

        Debug.Log(lists.TrimEnd(',', '\n') + "\n]\n}");
    }

	void Start () 
	{

		// Collection to dropdown 
		BeamSelector_Dropdown = GameObject.Find("BeamSelector").GetComponent<Dropdown>();

		Beams.CollectionChanged += beamsChanged = (sender, e) =>
		{
			// Only Add events are handled, and the option text comes from the last item, which is
			// the added one because Add appends at the end.
			if (e.Action == System.Collections.Specialized.NotifyCollectionChangedAction.Add)
				{
					Dropdown.OptionData	option_0 = new Dropdown.OptionData ();
					option_0.text = Beams[Beams.Count - 1].name;
					BeamSelector_Dropdown.options.Add (option_0);
				}
		};

        CS_Dropdown = GameObject.Find("Cross_Sections").GetComponent<Dropdown>();

        // All three section collections feed the same CS_Dropdown, so its options follow the order
        // in which sections were added, whatever their kind.
        RectangularSections.CollectionChanged += rectangularChanged = (sender, e) =>
        {
            if (e.Action == System.Collections.Specialized.NotifyCollectionChangedAction.Add)
            {
                Dropdown.OptionData option_0 = new Dropdown.OptionData();
                option_0.text = RectangularSections[RectangularSections.Count - 1].name;
                CS_Dropdown.options.Add(option_0);
            }
        };

        CircularSections.CollectionChanged += circularChanged = (sender, e) =>
        {
            if (e.Action == System.Collections.Specialized.NotifyCollectionChangedAction.Add)
            {
                Dropdown.OptionData option_0 = new Dropdown.OptionData();
                option_0.text = CircularSections[CircularSections.Count - 1].name;
                CS_Dropdown.options.Add(option_0);
            }
        };

        GenericSections.CollectionChanged += genericChanged = (sender, e) =>
        {
            if (e.Action == System.Collections.Specialized.NotifyCollectionChangedAction.Add)
            {
                Dropdown.OptionData option_0 = new Dropdown.OptionData();
                option_0.text = GenericSections[GenericSections.Count - 1].name;
                CS_Dropdown.options.Add(option_0);
            }
        };
    }

    /// <summary>
    /// The collections outlive this instance, as on a restart, so its handlers are removed with it.
    /// </summary>
    void OnDestroy()
    {
        Beams.CollectionChanged -= beamsChanged;
        RectangularSections.CollectionChanged -= rectangularChanged;
        CircularSections.CollectionChanged -= circularChanged;
        GenericSections.CollectionChanged -= genericChanged;
    }
}
