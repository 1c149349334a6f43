using JSON_Export;
using UnityEngine;
using UnityEngine.UI;
using Debug = UnityEngine.Debug;

// Work in progress
public class ConcentratedEffortInput : MonoBehaviour
{


    public InputField Pos_X;
    public InputField Pos_Y;
    public InputField Pos_Z;

    public InputField Mod_X;
    public InputField Mod_Y;
    public InputField Mod_Z;


    public GameObject test;

    public void GetValues() {
        // Parsing here uses the current culture's decimal separator and throws on empty text.
        float x_pos = float.Parse(Pos_X.text);
        float y_pos = float.Parse(Pos_Y.text);
        float z_pos = float.Parse(Pos_Z.text);
        Vector3 pos_vector = new Vector3(x_pos, y_pos, z_pos);


        float x_mod = float.Parse(Mod_X.text);
        float y_mod = float.Parse(Mod_Y.text);
        float z_mod = float.Parse(Mod_Z.text);
        Vector3 mod_vector = new Vector3(x_mod, y_mod, z_mod);

        InputEffort(pos_vector, mod_vector);

    }

    public void InputEffort(Vector3 pos, Vector3 mod) {


        // just a test implementation
        // x pos, y mod: face x, y parallel
        // x pos, z mod: face x, z parallel
        // y pos, x mod: face y, x parallel
        // y pos, z mod: face y, z parallel
        // z pos, x mod: face z, x paralel
        // z pos, y mod: face z, y parallel

        GameObject arrow = Instantiate(test);

        arrow.transform.position = pos;
        // Converts radians to degrees. A vector along +z gives no rotation, and (1, 0, 0) gives a
        // Y of 90; X tilts the arrow out of the x-z plane, so Euler(X, Y, 0) carries +z onto mod.
        float X_angle = -1.0f*Mathf.Atan2(mod.y, Mathf.Sqrt(mod.x*mod.x + mod.z*mod.z))*180/Mathf.PI;
        float Y_angle = Mathf.Atan2(mod.x, mod.z)*180/Mathf.PI;

        arrow.transform.rotation = Quaternion.Euler(X_angle, Y_angle, 0f);
        arrow.transform.localScale = new Vector3(30f, 30f, 30f);

        arrow.tag = "Concentrated Effort";
        // The count includes the new arrow, so the first one is "Concentrated Effort 1".
        int loadCount = GameObject.FindGameObjectsWithTag("Concentrated Effort").Length;
        arrow.name = "Concentrated Effort " + loadCount.ToString();

        // Added effort modulus display over load
        GameObject loadInString = new GameObject();
        loadInString.transform.parent = arrow.transform;
        TextMesh loadText = loadInString.AddComponent<TextMesh>();
        

        // Shows the vector's length; for example, (3, 4, 0) prints "5 kN".
        loadText.text = mod.magnitude.ToString()+" kN";
        // Scale is relative to the arrow's 30, so the text ends up 0.225 in the world.
        loadText.transform.localScale = new Vector3(0.0075f, 0.0075f, 0.0075f);
        loadText.transform.localEulerAngles= new Vector3(90f, 0f, 0f);
        loadText.transform.localPosition = new Vector3(0.005f, 0f, -0.04f);

    }
}
