/*
 * Shows one quiver picture for the user's quiver level: levels 0 to 3 light the matching entry of
 * imgs, and levels 4 and 5 share the last picture.
 */
using UnityEngine;
public class QuiverPanel : MonoBehaviour
{
    public GameObject[] imgs = new GameObject[5];

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    public void RefreshUI()
    {
        int level = UserData.GetInstance().GetJiandaiLevel();
        for (int i = 0; i < 5; i++)
        {
            // Any level outside 0 to 5 matches no index in the loop, so every picture stays
            // hidden.
            if (level == 5 || level == 4)
            {
                imgs[4].SetActive(true);
                imgs[1].SetActive(false);
                imgs[2].SetActive(false);
                imgs[3].SetActive(false);
                imgs[0].SetActive(false);
            }
            else
            {
                imgs[4].SetActive(false);
                if (i == level)
                {
                    imgs[i].SetActive(true);
                }
                else
                {
                    imgs[i].SetActive(false);
                }
            }
        }
    }
}
