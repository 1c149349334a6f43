// The host's part of the Unity scene, which is not written as a scene file: builds the objects
// that the scene holds and wires each button to its method, as the inspector would.
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public static class FrameScene
{
    public static void Build()
    {
        Transform origin = new GameObject("Origin").transform;

        GameObject cameraObject = new GameObject("Main Camera");
        cameraObject.tag = "MainCamera";
        cameraObject.AddComponent<Camera>();
        // The camera is turned first and then placed at its own rotation applied to (0, 0, -40),
        // so it sits 40 units behind the world origin along its view direction and looks straight
        // at it.
        cameraObject.transform.rotation = Quaternion.Euler(20f, -30f, 0f);
        cameraObject.transform.position = cameraObject.transform.rotation * new Vector3(0f, 0f, -40f);
        // The orbit script is kept in a local because the Restart button at the very end of Build
        // is wired to it.
        MouseOrbitInfiniteRotateZoom orbit = cameraObject.AddComponent<MouseOrbitInfiniteRotateZoom>();
        orbit.origin = origin;

        // Each axis is a LineRenderer under one shared parent, so the three can be found or hidden
        // as a group.
        Transform axes = new GameObject("Coordinate System").transform;
        Axis("X Axis", Vector3.right, Color.red, axes);
        Axis("Y Axis", Vector3.up, Color.green, axes);
        Axis("Z Axis", Vector3.forward, Color.blue, axes);

        // Exports carries the list, JSON and results components together; the Beam Drawer is a
        // separate object that only holds a reference to it.
        GameObject exports = new GameObject("Exports");
        new GameObject("Beam Drawer").AddComponent<BeamDrawer>().Exports = exports;
        ExportLists lists = exports.AddComponent<ExportLists>();
        _JsonTest json = exports.AddComponent<_JsonTest>();
        ImportedResultsManager results = exports.AddComponent<ImportedResultsManager>();
        // Both data-point templates are built once here, each becoming a prefab in DataPoint
        // before the results manager receives it.
        results.Diag_Data = DataPoint<DiagramDataPoint>("Diag_Data");
        results.Deform_Data = DataPoint<DeformDataPoint>("Deform_Data");
        results.testMat = new Material();

        // The canvas has two branches: TabbedPanel with every input panel, and ResultPanel, which
        // is hidden before Build returns.
        Transform canvas = new GameObject("Canvas").transform;
        Transform tabs = Add("TabbedPanel", canvas);
        results.TabbedPanel = tabs.gameObject;

        Transform panel = Add("Node Panel", tabs);
        BeamNode node = panel.gameObject.AddComponent<BeamNode>();
        node.origin = origin;
        // Each field is its own child object named after its label, and that name is what
        // Player.Find matches when a command types into it.
        node.X_Field = Add<InputField>("Node X", panel);
        node.Y_Field = Add<InputField>("Node Y", panel);
        node.Z_Field = Add<InputField>("Node Z", panel);
        // The method group binds this node instance, so the button calls CreateNode on the
        // component just added to the panel.
        Button("Create Node", panel, node.CreateNode);

        panel = Add("Line Panel", tabs);
        LineDrawer line = panel.gameObject.AddComponent<LineDrawer>();
        line.origin = origin;
        line.StartX_Field = Add<InputField>("Line Start X", panel);
        line.StartY_Field = Add<InputField>("Line Start Y", panel);
        line.StartZ_Field = Add<InputField>("Line Start Z", panel);
        line.EndX_Field = Add<InputField>("Line End X", panel);
        line.EndY_Field = Add<InputField>("Line End Y", panel);
        line.EndZ_Field = Add<InputField>("Line End Z", panel);
        Button("Draw Line", panel, line.GetCord);

        panel = Add("Sections Panel", tabs);
        Transform popup = Add("Section Popup", panel);
        // The Sections button opens the popup through a CS_Popup component that lives on the popup
        // object itself.
        Button("Sections", panel, popup.gameObject.AddComponent<CS_Popup>().Open);
        CS_Create create = popup.gameObject.AddComponent<CS_Create>();
        create.section_type = Dropdown("Section Type", popup, "Rectangular", "Circular", "Generic");
        create.section_type.gameObject.AddComponent<CS_Dropdown>();
        // The three shape groups are children of the dropdown; only Rectangular stays active,
        // matching a new dropdown's value 0, the first option.
        Transform shape = Add("Rectangular", create.section_type.transform);
        create.width_field = Add<InputField>("Width", shape);
        create.heigh_field = Add<InputField>("Height", shape);
        shape = Add("Circular", create.section_type.transform);
        shape.gameObject.SetActive(false);
        create.radius_field = Add<InputField>("Radius", shape);
        shape = Add("Generic", create.section_type.transform);
        shape.gameObject.SetActive(false);
        create.iY_field = Add<InputField>("Iy", shape);
        create.iZ_field = Add<InputField>("Iz", shape);
        create.iP_field = Add<InputField>("Ip", shape);
        create.area_field = Add<InputField>("Area", shape);
        create.generic_name = Add<InputField>("Section Name", shape);
        Button("Add Section", popup, create.CreateSection);
        // The popup is hidden only after all its children are made, so it starts closed but fully
        // built.
        popup.gameObject.SetActive(false);

        panel = Add("Properties Panel", tabs);
        BeamPropsSetter setter = panel.gameObject.AddComponent<BeamPropsSetter>();
        // The beam selector starts with just None and All beams, and the section selector starts
        // with no options at all.
        setter.beamSelector = Dropdown("BeamSelector", panel, "None", "All beams");
        setter.materialSelector = Dropdown("Materials", panel, "Steel");
        setter.csSelector = Dropdown("Cross_Sections", panel);
        Button("Apply Properties", panel, setter.SetBeamProperties);

        panel = Add("Efforts Panel", tabs);
        // As with the section type, the three effort groups hang under the dropdown and only the
        // first, Point Load, starts active.
        Dropdown effortType = Dropdown("Effort Type", panel, "Point Load", "Moment", "Distributed Load");
        effortType.gameObject.AddComponent<EffortDropdown>();
        Transform effort = Add("Point Load", effortType.transform);
        PointLoadInput pointLoad = effort.gameObject.AddComponent<PointLoadInput>();
        pointLoad.Mod_X = Add<InputField>("Load X", effort);
        pointLoad.Mod_Y = Add<InputField>("Load Y", effort);
        pointLoad.Mod_Z = Add<InputField>("Load Z", effort);
        // Unlike the node, line and section panels, these input buttons are stored as component
        // fields and get no click listener here.
        pointLoad.inputButton = Add<Button>("Add Load", effort);
        effort = Add("Moment", effortType.transform);
        effort.gameObject.SetActive(false);
        MomentInput moment = effort.gameObject.AddComponent<MomentInput>();
        moment.Mod_X = Add<InputField>("Moment X", effort);
        moment.Mod_Y = Add<InputField>("Moment Y", effort);
        moment.Mod_Z = Add<InputField>("Moment Z", effort);
        moment.inputButton = Add<Button>("Add Moment", effort);
        effort = Add("Distributed Load", effortType.transform);
        effort.gameObject.SetActive(false);
        DistributedLoadInput distributed = effort.gameObject.AddComponent<DistributedLoadInput>();
        distributed.load_selector = Add<ToggleGroup>("Load Direction", effort);
        foreach (string axis in new[] { "X", "Y", "Z" })
        {
            // Each toggle is both a child of the ToggleGroup object and a member of that group,
            // and carries the same tag as the value fields and button.
            Toggle toggle = Add<Toggle>(axis, distributed.load_selector.transform);
            toggle.group = distributed.load_selector;
            toggle.tag = "DistributedLoad_Content";
        }
        distributed.iValueField = Add<InputField>("Start Value", effort);
        distributed.eValueField = Add<InputField>("End Value", effort);
        distributed.inputButton = Add<Button>("Add Distributed Load", effort);
        distributed.iValueField.tag = distributed.eValueField.tag = distributed.inputButton.tag = "DistributedLoad_Content";

        panel = Add("Supports Panel", tabs);
        LinkInput link = panel.gameObject.AddComponent<LinkInput>();
        // The first two option strings are the same ones Solver.Calculate switches on; its Support
        // case reads the axis from a separate Direction value rather than from these option names.
        link.linkType = Dropdown("Support Type", panel, "Fixed Support", "Mount", "Support X", "Support Y", "Support Z");
        link.inputButton = Add<Button>("Add Support", panel);

        panel = Add("Concentrated Effort Panel", tabs);
        ConcentratedEffortInput concentrated = panel.gameObject.AddComponent<ConcentratedEffortInput>();
        concentrated.Pos_X = Add<InputField>("Effort Pos X", panel);
        concentrated.Pos_Y = Add<InputField>("Effort Pos Y", panel);
        concentrated.Pos_Z = Add<InputField>("Effort Pos Z", panel);
        concentrated.Mod_X = Add<InputField>("Effort Mod X", panel);
        concentrated.Mod_Y = Add<InputField>("Effort Mod Y", panel);
        concentrated.Mod_Z = Add<InputField>("Effort Mod Z", panel);
        GameObject arrow = new GameObject("Arrow");
        // The mesh is a 0.1-long shaft along z with one small triangle from vertices 1 to 3 near
        // its tip; vertex 0 is in no triangle.
        arrow.AddComponent<MeshFilter>().mesh = new Mesh
        {
            vertices = new[] { Vector3.zero, new Vector3(0f, 0f, 0.1f), new Vector3(0.01f, 0f, 0.09f), new Vector3(-0.01f, 0f, 0.09f) },
            triangles = new[] { 1, 2, 3 }
        };
        arrow.AddComponent<MeshRenderer>();
        concentrated.test = arrow.MakePrefab();
        Button("Place Effort", panel, concentrated.GetValues);

        // Solve and Print Beams sit on TabbedPanel itself, beside the panels rather than inside
        // any one of them.
        Button("Solve", tabs, json.PrintJson);
        Button("Print Beams", tabs, lists.PrintJsonTest);

        Transform resultPanel = Add("ResultPanel", canvas);
        results.ResultPanel = resultPanel.gameObject;
        Transform data = Add("DataPanel", resultPanel);
        data.gameObject.AddComponent<DataPanel>();
        // Six placeholder Text labels, one per value the data panel shows, each starting as a row
        // of underscores.
        foreach (string label in new[] { "Type_value", "DX_value", "DY_value", "DZ_value", "LocalX_value", "Value_value" })
            Add<Text>(label, data).text = "________";
        // Diagrams and Deforms are empty containers here, with no components.
        Add("Diagrams", data);
        Add("Deforms", data);
        Button("Deform", resultPanel, results.Calculate_and_Plot_Deforms);
        Button("Bending", resultPanel, results.PlotBYDiagrams);
        Button("Shear", resultPanel, results.PlotSYDiagrams);
        Button("Normal", resultPanel, results.PlotNormalDiagrams);
        Button("Torsion", resultPanel, results.PlotTorsionDiagrams);
        // ResultPanel is hidden only after its buttons exist, so they are created but unusable
        // until it is shown.
        resultPanel.gameObject.SetActive(false);

        // Restart sits directly on the canvas, so hiding either TabbedPanel or ResultPanel never
        // hides it.
        Button("Restart", canvas, orbit.RestartProgram);
    }

    /// <summary>
    /// Creates a named object and parents it; returning the Transform lets calls nest, as in
    /// Add(name, Add(...)).
    /// </summary>
    static Transform Add(string name, Transform parent)
    {
        Transform child = new GameObject(name).transform;
        child.parent = parent;
        return child;
    }

    /// <summary>
    /// Every control gets its own new child object, so no two components share a GameObject through
    /// this helper.
    /// </summary>
    static T Add<T>(string name, Transform parent) where T : Component, new() =>
        Add(name, parent).gameObject.AddComponent<T>();

    /// <summary>
    /// Each call makes a fresh Button object and appends one listener, so a button is only ever
    /// tied to the single action given.
    /// </summary>
    static void Button(string name, Transform parent, UnityAction onClick) =>
        Add<Button>(name, parent).onClick.AddListener(onClick);

    static Dropdown Dropdown(string name, Transform parent, params string[] options)
    {
        Dropdown dropdown = Add<Dropdown>(name, parent);
        // Options are appended in argument order, so the option at index i is dropdown value i,
        // which Player.Choose maps back from the text.
        foreach (string option in options) dropdown.options.Add(new Dropdown.OptionData(option));
        return dropdown;
    }

    static void Axis(string name, Vector3 direction, Color color, Transform parent)
    {
        // Only the second point is set, to the unit direction, giving each axis one unit of
        // length.
        LineRenderer axis = Add<LineRenderer>(name, parent);
        axis.material.color = color;
        axis.SetPosition(1, direction);
    }

    /// <summary>
    /// A small sphere that the result plots copy at each data point.
    /// </summary>
    static GameObject DataPoint<T>(string name) where T : MonoBehaviour, new()
    {
        // A primitive sphere scaled to 0.05 in every direction, with the given script added before
        // it is made a prefab.
        GameObject point = GameObject.CreatePrimitive(PrimitiveType.Sphere);
        point.name = name;
        point.transform.localScale = Vector3.one * 0.05f;
        point.AddComponent<T>();
        return point.MakePrefab();
    }
}
