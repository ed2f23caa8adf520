/*
 * Holds two BadgeBox children and passes an id, title and description to each through Init1 and
 * Init2. Hide2 hides the second box and moves the first 2.7 units right on x, and it adds that
 * offset again on every call.
 */
using UnityEngine;

public class BadgeBoxGroup : MonoBehaviour {

    [System.Serializable]
    public class NestedClassName
    {
        public string nameID;
        public string title;
        public string description;
    }

    public BadgeBox badgeBox1;
    public BadgeBox badgeBox2;


    void Awake()
    {
    }

    void Start()
    {

    }

    public void Init1(string p_nameID, string p_title, string p_description)
    {
        badgeBox1.Init2(p_nameID, p_title, p_description);
    }
    public void Init2(string p_nameID, string p_title, string p_description)
    {
        badgeBox2.Init2(p_nameID, p_title, p_description);

    }

    public void Hide2()
    {
        badgeBox2.Hide();
        badgeBox1.transform.localPosition = new Vector3(badgeBox1.transform.localPosition.x +2.7f, badgeBox1.transform.localPosition.y, badgeBox1.transform.localPosition.z);
    }
}
