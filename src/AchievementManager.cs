/*
 * Builds a horizontal strip of achievement slots inside a panel, picks each slot's sprite from the
 * saved unlocked keys, and shows the title and description of whichever slot the panel is snapped
 * to. Start sizes the strip from the largest numPos in GM.Instance.achInfo, fills the slots, sets
 * the scroll bounds and calls NewPos. NewPos picks the nearest slot and arms Update, which slides
 * the panel there over about a tenth of a second and then calls EndNewPos to fill the two text
 * fields. Between snaps, ScrollControl keeps the panel's x inside minX..maxX.
 */
using UnityEngine;
using UnityEngine.UI;

public class AchievementManager : MonoBehaviour
{
    /// <summary>
    /// One instantiated slot per position; index i sits at x = i * SDVIG and stands for slot number
    /// i + 1.
    /// </summary>
    GameObject[] Achievements;
    public GameObject panelAchievements, pAchievement;
    public Text txtAchInfo, txtAchInfo2;
    /// <summary>
    /// numPos is the snapped slot written as a panel offset in SDVIG steps, so it is zero or
    /// negative while the panel is in bounds; max is the largest numPos found in achInfo and sets
    /// how many slots are built.
    /// </summary>
    int numPos, max;
    /// <summary>
    /// Horizontal distance in panel-local units between neighbouring slots, used both to lay the
    /// slots out and to snap the panel to them.
    /// </summary>
    int SDVIG = 170;
    Transform panel;
    Vector2 startPos, endPos;
    /// <summary>
    /// startTime is stamped by NewPos; time is the seconds elapsed since then, which drives the
    /// slide in Update.
    /// </summary>
    float time, startTime;
    Vector2 pos;
    /// <summary>
    /// Set by NewPos and cleared by Update once the panel reaches endPos, so each snap is followed
    /// by one EndNewPos call.
    /// </summary>
    bool move;
    /// <summary>
    /// Scroll limits for the panel's x; Start overwrites whatever values the inspector holds.
    /// </summary>
    public float minX, maxX;

    private void Update()
    {
        if (move)
        {
            time = Time.time - startTime;

            // Lerp clamps its factor to 1, so with 10 * time the slide finishes 0.1 seconds after
            // NewPos; for example at 0.05 s the panel is halfway from startPos to endPos.
            pos.x = Mathf.Lerp(startPos.x, endPos.x, 10 * time);
            pos.y = Mathf.Lerp(startPos.y, endPos.y, 10 * time);
            panel.localPosition = pos;
            // Once the factor has clamped to 1, pos equals endPos, so the slide stops and the text
            // is refreshed once.
            if (pos == endPos)
            {
                move = false;
                EndNewPos();
            }
        }
    }

    private void Start()
    {
        // Registers this instance on the GM singleton before anything else in Start runs.
        GM.Instance.achManager = this;
        panel = panelAchievements.transform;

        // max starts at 0 and ends as the highest numPos value; the strip gets that many slots,
        // and the bounds below read the last slot, so at least one entry needs a numPos of 1 or
        // more.
        for (int n = 0; n < GM.Instance.achInfo.id.Count; n++)
        {
            if (GM.Instance.achInfo.numPos[n] > max)
            {
                max = GM.Instance.achInfo.numPos[n];
            }
        }

        Achievements = new GameObject[max];
        for (int i = 0; i < Achievements.Length; i++)
        {
            int s = i + 1;
            // Each slot is a copy of the pAchievement prefab; parenting with worldPositionStays
            // false keeps local coordinates, and x = i * SDVIG puts slot 1 at 0, slot 2 at 170,
            // slot 3 at 340.
            Achievements[i] = Instantiate(pAchievement);
            Achievements[i].transform.SetParent(panelAchievements.transform, false);
            Achievements[i].transform.localPosition = new Vector2(i * SDVIG, 0);

            // s is the 1-based slot number. Slots 1, 2, 3 and 10 are tiered: each tests its keys
            // from highest to lowest and shows the sprite of the highest unlocked one. Every other
            // slot has a single key. When no matching key is unlocked, the prefab's own sprite
            // stays.
            switch (s)
            {
                case 1:
                    if (Data.achievements.key.Contains(5))
                    {
                        Achievements[i].GetComponent<Image>().sprite = GM.Instance.art.imgAch[5];
                    }
                    else if (Data.achievements.key.Contains(4))
                    {
                        Achievements[i].GetComponent<Image>().sprite = GM.Instance.art.imgAch[4];
                    }
                    else if (Data.achievements.key.Contains(3))
                    {
                        Achievements[i].GetComponent<Image>().sprite = GM.Instance.art.imgAch[3];
                    }
                    else if (Data.achievements.key.Contains(2))
                    {
                        Achievements[i].GetComponent<Image>().sprite = GM.Instance.art.imgAch[2];
                    }
                    else if (Data.achievements.key.Contains(1))
                    {
                        Achievements[i].GetComponent<Image>().sprite = GM.Instance.art.imgAch[1];
                    }
                    break;
                case 2:
                    if (Data.achievements.key.Contains(8))
                    {
                        Achievements[i].GetComponent<Image>().sprite = GM.Instance.art.imgAch[8];
                    }
                    else if (Data.achievements.key.Contains(7))
                    {
                        Achievements[i].GetComponent<Image>().sprite = GM.Instance.art.imgAch[7];
                    }
                    else if (Data.achievements.key.Contains(6))
                    {
                        Achievements[i].GetComponent<Image>().sprite = GM.Instance.art.imgAch[6];
                    }
                    break;
                case 3:
                    if (Data.achievements.key.Contains(11))
                    {
                        Achievements[i].GetComponent<Image>().sprite = GM.Instance.art.imgAch[11];
                    }
                    else if (Data.achievements.key.Contains(10))
                    {
                        Achievements[i].GetComponent<Image>().sprite = GM.Instance.art.imgAch[10];
                    }
                    else if (Data.achievements.key.Contains(9))
                    {
                        Achievements[i].GetComponent<Image>().sprite = GM.Instance.art.imgAch[9];
                    }
                    break;
                // From here single-key slots map by a fixed offset: slots 4 to 9 use key s + 8
                // (slot 4 reads key 12), and slots 11 to 24 use key s + 12 (slot 11 reads key 23);
                // the sprite index always equals the key.
                case 4:
                    if (Data.achievements.key.Contains(12))
                    {
                        Achievements[i].GetComponent<Image>().sprite = GM.Instance.art.imgAch[12];
                    }
                    break;
                case 5:
                    if (Data.achievements.key.Contains(13))
                    {
                        Achievements[i].GetComponent<Image>().sprite = GM.Instance.art.imgAch[13];
                    }
                    break;
                case 6:
                    if (Data.achievements.key.Contains(14))
                    {
                        Achievements[i].GetComponent<Image>().sprite = GM.Instance.art.imgAch[14];
                    }
                    break;
                case 7:
                    if (Data.achievements.key.Contains(15))
                    {
                        Achievements[i].GetComponent<Image>().sprite = GM.Instance.art.imgAch[15];
                    }
                    break;
                case 8:
                    if (Data.achievements.key.Contains(16))
                    {
                        Achievements[i].GetComponent<Image>().sprite = GM.Instance.art.imgAch[16];
                    }
                    break;
                case 9:
                    if (Data.achievements.key.Contains(17))
                    {
                        Achievements[i].GetComponent<Image>().sprite = GM.Instance.art.imgAch[17];
                    }
                    break;
                // Slot 10 is the last tiered group, covering keys 18 to 22.
                case 10:
                    if (Data.achievements.key.Contains(22))
                    {
                        Achievements[i].GetComponent<Image>().sprite = GM.Instance.art.imgAch[22];
                    }
                    else if (Data.achievements.key.Contains(21))
                    {
                        Achievements[i].GetComponent<Image>().sprite = GM.Instance.art.imgAch[21];
                    }
                    else if (Data.achievements.key.Contains(20))
                    {
                        Achievements[i].GetComponent<Image>().sprite = GM.Instance.art.imgAch[20];
                    }
                    else if (Data.achievements.key.Contains(19))
                    {
                        Achievements[i].GetComponent<Image>().sprite = GM.Instance.art.imgAch[19];
                    }
                    else if (Data.achievements.key.Contains(18))
                    {
                        Achievements[i].GetComponent<Image>().sprite = GM.Instance.art.imgAch[18];
                    }
                    break;
                case 11:
                    if (Data.achievements.key.Contains(23))
                    {
                        Achievements[i].GetComponent<Image>().sprite = GM.Instance.art.imgAch[23];
                    }
                    break;
                case 12:
                    if (Data.achievements.key.Contains(24))
                    {
                        Achievements[i].GetComponent<Image>().sprite = GM.Instance.art.imgAch[24];
                    }
                    break;
                case 13:
                    if (Data.achievements.key.Contains(25))
                    {
                        Achievements[i].GetComponent<Image>().sprite = GM.Instance.art.imgAch[25];
                    }
                    break;
                case 14:
                    if (Data.achievements.key.Contains(26))
                    {
                        Achievements[i].GetComponent<Image>().sprite = GM.Instance.art.imgAch[26];
                    }
                    break;
                case 15:
                    if (Data.achievements.key.Contains(27))
                    {
                        Achievements[i].GetComponent<Image>().sprite = GM.Instance.art.imgAch[27];
                    }
                    break;
                case 16:
                    if (Data.achievements.key.Contains(28))
                    {
                        Achievements[i].GetComponent<Image>().sprite = GM.Instance.art.imgAch[28];
                    }
                    break;
                case 17:
                    if (Data.achievements.key.Contains(29))
                    {
                        Achievements[i].GetComponent<Image>().sprite = GM.Instance.art.imgAch[29];
                    }
                    break;
                case 18:
                    if (Data.achievements.key.Contains(30))
                    {
                        Achievements[i].GetComponent<Image>().sprite = GM.Instance.art.imgAch[30];
                    }
                    break;
                case 19:
                    if (Data.achievements.key.Contains(31))
                    {
                        Achievements[i].GetComponent<Image>().sprite = GM.Instance.art.imgAch[31];
                    }
                    break;
                case 20:
                    if (Data.achievements.key.Contains(32))
                    {
                        Achievements[i].GetComponent<Image>().sprite = GM.Instance.art.imgAch[32];
                    }
                    break;
                case 21:
                    if (Data.achievements.key.Contains(33))
                    {
                        Achievements[i].GetComponent<Image>().sprite = GM.Instance.art.imgAch[33];
                    }
                    break;
                case 22:
                    if (Data.achievements.key.Contains(34))
                    {
                        Achievements[i].GetComponent<Image>().sprite = GM.Instance.art.imgAch[34];
                    }
                    break;
                case 23:
                    if (Data.achievements.key.Contains(35))
                    {
                        Achievements[i].GetComponent<Image>().sprite = GM.Instance.art.imgAch[35];
                    }
                    break;
                // Slot 24 is the last one handled; any slot number above it falls through the
                // switch and keeps the prefab sprite.
                case 24:
                    if (Data.achievements.key.Contains(36))
                    {
                        Achievements[i].GetComponent<Image>().sprite = GM.Instance.art.imgAch[36];
                    }
                    break;
            }
        }
        // maxX is the panel's starting x, the position at which slot 1 is snapped.
        maxX = panel.transform.localPosition.x;
        // For example, with 24 slots the last one sits at 23 * 170 = 3910, so a panel starting at
        // x = 0 gets minX = -3910 and can scroll until that slot reaches the origin.
        minX = -Achievements[max - 1].transform.localPosition.x - maxX;
        // Snaps to the nearest slot right away so the text fields are filled as soon as the strip
        // opens.
        NewPos();
    }

    /// <summary>
    /// Rounds the panel's x to the nearest multiple of SDVIG and starts Update sliding toward it;
    /// for example x = -400 gives -2.35, which rounds to -2, so endPos is (-340, 0) and slot 3 will
    /// be described. Any y offset is removed because endPos.y is 0.
    /// </summary>
    public void NewPos()
    {
        numPos = Mathf.RoundToInt(panel.localPosition.x / SDVIG);
        // Time origin for the slide; calling NewPos again mid-slide restarts the slide from the
        // current position.
        startTime = Time.time;

        startPos = panel.localPosition;
        endPos = new Vector2(numPos * SDVIG, 0);
        move = true;
    }

    private void EndNewPos()
    {
        txtAchInfo.text = string.Empty;
        txtAchInfo2.text = string.Empty;

        // Turns the panel offset back into a 1-based slot number: numPos 0 gives slot 1, numPos -2
        // gives slot 3. The text lists are indexed by key minus one, so key 5 reads title[4].
        switch (-numPos + 1)
        {
            // Tiered slots show the highest unlocked tier and fall back to the lowest tier's text
            // when none is unlocked, so a locked slot still describes its first goal.
            case 1:
                if (Data.achievements.key.Contains(5))
                {
                    txtAchInfo.text = GM.Instance.achInfo.title[4];
                    txtAchInfo2.text = GM.Instance.achInfo.description[4];
                }
                else if (Data.achievements.key.Contains(4))
                {
                    txtAchInfo.text = GM.Instance.achInfo.title[3];
                    txtAchInfo2.text = GM.Instance.achInfo.description[3];

                }
                else if (Data.achievements.key.Contains(3))
                {
                    txtAchInfo.text = GM.Instance.achInfo.title[2];
                    txtAchInfo2.text = GM.Instance.achInfo.description[2];

                }
                else if (Data.achievements.key.Contains(2))
                {
                    txtAchInfo.text = GM.Instance.achInfo.title[1];
                    txtAchInfo2.text = GM.Instance.achInfo.description[1];
                }
                else
                {
                    txtAchInfo.text = GM.Instance.achInfo.title[0];
                    txtAchInfo2.text = GM.Instance.achInfo.description[0];
                }
                break;
            case 2:
                if (Data.achievements.key.Contains(8))
                {
                    txtAchInfo.text = GM.Instance.achInfo.title[7];
                    txtAchInfo2.text = GM.Instance.achInfo.description[7];
                }
                else if (Data.achievements.key.Contains(7))
                {
                    txtAchInfo.text = GM.Instance.achInfo.title[6];
                    txtAchInfo2.text = GM.Instance.achInfo.description[6];
                }
                else
                {
                    txtAchInfo.text = GM.Instance.achInfo.title[5];
                    txtAchInfo2.text = GM.Instance.achInfo.description[5];
                }
                break;
            case 3:
                if (Data.achievements.key.Contains(11))
                {
                    txtAchInfo.text = GM.Instance.achInfo.title[10];
                    txtAchInfo2.text = GM.Instance.achInfo.description[10];
                }
                else if (Data.achievements.key.Contains(10))
                {
                    txtAchInfo.text = GM.Instance.achInfo.title[9];
                    txtAchInfo2.text = GM.Instance.achInfo.description[9];
                }
                else
                {
                    txtAchInfo.text = GM.Instance.achInfo.title[8];
                    txtAchInfo2.text = GM.Instance.achInfo.description[8];
                }
                break;
            // Single-key slots show their text whether or not the key is unlocked.
            case 4:
                txtAchInfo.text = GM.Instance.achInfo.title[11];
                txtAchInfo2.text = GM.Instance.achInfo.description[11];
                break;
            case 5:
                txtAchInfo.text = GM.Instance.achInfo.title[12];
                txtAchInfo2.text = GM.Instance.achInfo.description[12];
                break;
            case 6:
                txtAchInfo.text = GM.Instance.achInfo.title[13];
                txtAchInfo2.text = GM.Instance.achInfo.description[13];
                break;
            case 7:
                txtAchInfo.text = GM.Instance.achInfo.title[14];
                txtAchInfo2.text = GM.Instance.achInfo.description[14];
                break;
            case 8:
                txtAchInfo.text = GM.Instance.achInfo.title[15];
                txtAchInfo2.text = GM.Instance.achInfo.description[15];
                break;
            case 9:
                txtAchInfo.text = GM.Instance.achInfo.title[16];
                txtAchInfo2.text = GM.Instance.achInfo.description[16];
                break;
            // Slot 10 falls back to index 17, the text for key 18.
            case 10:
                if (Data.achievements.key.Contains(22))
                {
                    txtAchInfo.text = GM.Instance.achInfo.title[21];
                    txtAchInfo2.text = GM.Instance.achInfo.description[21];
                }
                else if (Data.achievements.key.Contains(21))
                {
                    txtAchInfo.text = GM.Instance.achInfo.title[20];
                    txtAchInfo2.text = GM.Instance.achInfo.description[20];

                }
                else if (Data.achievements.key.Contains(20))
                {
                    txtAchInfo.text = GM.Instance.achInfo.title[19];
                    txtAchInfo2.text = GM.Instance.achInfo.description[19];

                }
                else if (Data.achievements.key.Contains(19))
                {
                    txtAchInfo.text = GM.Instance.achInfo.title[18];
                    txtAchInfo2.text = GM.Instance.achInfo.description[18];
                }
                else
                {
                    txtAchInfo.text = GM.Instance.achInfo.title[17];
                    txtAchInfo2.text = GM.Instance.achInfo.description[17];
                }
                break;
            case 11:
                txtAchInfo.text = GM.Instance.achInfo.title[22];
                txtAchInfo2.text = GM.Instance.achInfo.description[22];
                break;
            case 12:
                txtAchInfo.text = GM.Instance.achInfo.title[23];
                txtAchInfo2.text = GM.Instance.achInfo.description[23];
                break;
            case 13:
                txtAchInfo.text = GM.Instance.achInfo.title[24];
                txtAchInfo2.text = GM.Instance.achInfo.description[24];
                break;
            case 14:
                txtAchInfo.text = GM.Instance.achInfo.title[25];
                txtAchInfo2.text = GM.Instance.achInfo.description[25];
                break;
            case 15:
                txtAchInfo.text = GM.Instance.achInfo.title[26];
                txtAchInfo2.text = GM.Instance.achInfo.description[26];
                break;
            case 16:
                txtAchInfo.text = GM.Instance.achInfo.title[27];
                txtAchInfo2.text = GM.Instance.achInfo.description[27];
                break;
            case 17:
                txtAchInfo.text = GM.Instance.achInfo.title[28];
                txtAchInfo2.text = GM.Instance.achInfo.description[28];
                break;
            case 18:
                txtAchInfo.text = GM.Instance.achInfo.title[29];
                txtAchInfo2.text = GM.Instance.achInfo.description[29];
                break;
            case 19:
                txtAchInfo.text = GM.Instance.achInfo.title[30];
                txtAchInfo2.text = GM.Instance.achInfo.description[30];
                break;
            case 20:
                txtAchInfo.text = GM.Instance.achInfo.title[31];
                txtAchInfo2.text = GM.Instance.achInfo.description[31];
                break;
            case 21:
                txtAchInfo.text = GM.Instance.achInfo.title[32];
                txtAchInfo2.text = GM.Instance.achInfo.description[32];
                break;
            case 22:
                txtAchInfo.text = GM.Instance.achInfo.title[33];
                txtAchInfo2.text = GM.Instance.achInfo.description[33];
                break;
            case 23:
                txtAchInfo.text = GM.Instance.achInfo.title[34];
                txtAchInfo2.text = GM.Instance.achInfo.description[34];
                break;
            case 24:
                txtAchInfo.text = GM.Instance.achInfo.title[35];
                txtAchInfo2.text = GM.Instance.achInfo.description[35];
                break;
            // A positive numPos or a slot number past 24 leaves both fields empty.
            default:
                txtAchInfo.text = string.Empty;
                txtAchInfo2.text = string.Empty;
                break;
        }
    }

    /// <summary>
    /// Pins the panel's x between minX and maxX; when it clamps it also resets y to 0, and inside
    /// the bounds it leaves the position untouched.
    /// </summary>
    public void ScrollControl()
    {
        if (panel.transform.localPosition.x < minX)
        {
            panel.transform.localPosition = new Vector2(minX, 0);
        }
        else if (panel.transform.localPosition.x > maxX)
        {
            panel.transform.localPosition = new Vector2(maxX, 0);
        }
    }
}
