/*
 * Drag and drop of tops between inventory slots, driven each frame by mouse button 0 in
 * Cs_Cursor.Update. A press on an occupied slot copies its TopData into the static tdHand and
 * shows it on the cursor sprite. While the button is held, Update keeps a short history of pointer
 * positions. On release a raycast decides whether the top moves, merges, swaps, is sold, is shot
 * onto the field or goes back with Cancel. TopData is the record each slot and each field top
 * carries, and Cs_Main.instance and the Cs_TopSlot components on the hit objects are read and
 * changed throughout.
 */
using UnityEngine;
using Firebase.Analytics;

/// <summary>
/// Value record for one top: its level, the atlas sprite name built from it, and a lock flag.
/// Cs_Inventory.LoadTopData builds it from saved values, and Cs_Main.Gift builds one with level -1
/// and lock 1.
/// </summary>
public class TopData 
{
    public int      inTopLv;
    public string   stSpriteName;
    public int      inLock;
    
    public TopData(int Lv, string Name, int Lock) 
    {
        this.inTopLv        = Lv;
        this.stSpriteName   = Name;
        this.inLock         = Lock;
    }
}


/// <summary>
/// Cursor sprite that follows the pointer and carries the grabbed top. Set and Clear go through the
/// static instance, so they act on whichever cursor last ran Awake.
/// </summary>
public class Cs_Cursor : MonoBehaviour 
{

    /// <summary>
    /// Shared by every cursor. Start fills it only while it is still null, with the camera NGUI
    /// finds for this object's layer. When none is found, Update uses screen-centred local
    /// coordinates instead.
    /// </summary>
    public static Camera uiCamera;

    public GameObject pfTop;
    public Transform tfField;
    public Transform tfTrans;

    private UISprite uiSprite;

    /// <summary>
    /// Current pointer position. While dragging, Update writes mouse pixels here, then rewrites it
    /// in place as a 0 to 1 viewport value before placing the cursor, so between frames it holds
    /// viewport coordinates.
    /// </summary>
    private Vector3 v3Pos        = new Vector3(-500, -500, 0);
    /// <summary>
    /// v3PrevPos, v2f and v1f hold the three previous frames of v3Pos, oldest first. The shot speed
    /// is v3Pos minus v3PrevPos, a displacement over three frames.
    /// </summary>
    private Vector3 v3PrevPos    = new Vector3();
    private Vector3 v1f          = new Vector3();
    private Vector3 v2f          = new Vector3();

    /// <summary>
    /// Slot pressed on (goSlot0) and slot released over (goSlot1). They are static so the release
    /// frame still sees the slot chosen at the press.
    /// </summary>
    static GameObject goSlot0, goSlot1;

    private static UIAtlas mAtlas;
    /// <summary>
    /// Top being dragged. It is set on a grab and cleared at every release, whatever the outcome.
    /// </summary>
    public static TopData tdHand;
    /// <summary>
    /// True from a successful grab until release, or until the held slot starts running.
    /// </summary>
    public bool blGrab = false;

    public static Cs_Cursor instance = null;

    void Awake()
    {
        instance = this;
    }
    void OnDestroy()
    {
        instance = null;
    }
    void Start ()
    {
        tfTrans     = transform;
        uiSprite    = GetComponent<UISprite>();
        if (uiCamera == null) uiCamera = NGUITools.FindCameraForLayer(gameObject.layer);
	}

    void Update ()
    {
        // 커서 잡는 방식 - 터치시 마우스 효과 매핑
        if (Input.GetMouseButtonDown(0))
        {
            // A press only grabs when the main camera's ray hits an Inventory-tagged collider and
            // no popup is open; anything else leaves blGrab false.
            Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
            RaycastHit hit;
            if (Physics.Raycast(ray, out hit, Mathf.Infinity))
            {
                if (hit.collider.tag == "Inventory" && !Cs_Main.instance.blPopup)
                    {
                        goSlot0 = hit.collider.gameObject;

                        // Pressing an empty slot just hides the cursor sprite, and a running or
                        // wrapping slot cannot be picked up.
                        if (goSlot0.GetComponent<Cs_TopSlot>().tdSlot != null)
                        {
                            if (!goSlot0.GetComponent<Cs_TopSlot>().blRunning && !goSlot0.GetComponent<Cs_TopSlot>().blWrapping)
                            {
                                // 1.커서위치의 오브젝트 Grid Component 바인딩 
                                tdHand = goSlot0.GetComponent<Cs_TopSlot>().tdSlot;
                                // 2.오브젝트를 수거하고 커서에 붙임
                                goSlot0.GetComponent<Cs_TopSlot>().PickUp();
                                Cs_Audio.instance.AudioDrag();
                                // 이전 좌표 담기 (Flase 샷 방지): the whole history starts at the grab
                                // point, in the viewport coordinates it holds, so the shift below keeps it.
                                v3PrevPos = v2f = v1f = v3Pos = new Vector3(Mathf.Clamp01(Input.mousePosition.x / Screen.width), Mathf.Clamp01(Input.mousePosition.y / Screen.height), 0);
                                blGrab = true;
                                // The sell button starts growing while a top is held and is shrunk
                                // back at release.
                                Cs_Main.instance.uiSell.GetComponent<TweenScale>().enabled = true;
                                Cs_Main.instance.uiSell.GetComponent<TweenScale>().PlayForward();
                            }
                        }
                        else
                            Clear();
                    }
            }
        }

        // 이동시마우스좌표로이동
        if (Input.GetMouseButton(0))
        {
            // This branch also runs on the grab frame, so v3Pos is replaced with mouse pixels
            // before the conversion at the end of Update. If the slot starts running mid-drag, the
            // grab is dropped and the sprite hidden.
            if (blGrab && !goSlot0.GetComponent<Cs_TopSlot>().blRunning)
            {
                // Shift the history one step, the oldest value falling off, before taking the new
                // mouse position.
                v3PrevPos = v2f;
                v2f = v1f;
                v1f = v3Pos;
                v3Pos = Input.mousePosition;
                Set(tdHand);
            }
            else
            {
                blGrab = false;
                Set();
            }
        }

        // 커서 놓는 방식 - 마우스를 떼면 놓기
        if (Input.GetMouseButtonUp(0))
        {
            // 커서가 붙어있나 || 손에 든 탑이 있나
            if (blGrab && tdHand != null)
            {
                // Raycast로 충돌 처리 가능한 곳만 
                Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
                RaycastHit hit;
                // The release ray decides the outcome. Every path that does not move, merge, swap
                // or shoot the top calls Cancel on the source slot.
                if (Physics.Raycast(ray, out hit, Mathf.Infinity))
                {
                    if (hit.collider.tag == "Inventory")
                    {
                        goSlot1 = hit.collider.gameObject;

                        // 1.놓을 슬롯의 탑 == NULL
                        if (goSlot1.GetComponent<Cs_TopSlot>().tdSlot == null)
                        {
                            // Dropping on an empty slot moves the top: the source is emptied, then
                            // the target receives tdHand.
                            goSlot0.GetComponent<Cs_TopSlot>().Set();
                            goSlot1.GetComponent<Cs_TopSlot>().Set(tdHand);
                        }
                        // 2.놓을 슬롯의 탑 == NOT NULL
                        else
                        {
                            // 탑 종류가 같을 때
                            if (goSlot0.GetComponent<Cs_TopSlot>().tdSlot.inTopLv == goSlot1.GetComponent<Cs_TopSlot>().tdSlot.inTopLv)
                            {
                                // Releasing over the same slot the top came from puts it back.
                                if (goSlot0.name == goSlot1.name)
                                {
                                    goSlot0.GetComponent<Cs_TopSlot>().Cancel();
                                }
                                else if (goSlot0.GetComponent<Cs_TopSlot>().tdSlot.inTopLv < 20 && !goSlot1.GetComponent<Cs_TopSlot>().blMoving)
                                {
                                    // Merging is limited to levels below 20 and to targets that
                                    // are not moving. A target spinning on the field is first
                                    // called back through its field object, which FieldDrop names
                                    // "go_" plus the slot name.
                                    if (goSlot1.GetComponent<Cs_TopSlot>().blRunning)
                                        GameObject.Find("go_" + goSlot1.GetComponent<Cs_TopSlot>().name).GetComponent<Cs_Top>().Down();

                                    // Merge(1) is forced when the target is within one level of
                                    // inNewTop, or when this merge's experience would reach
                                    // inExpMax; that experience is level times 2, as Exp adds it
                                    // below. So the chance panel never opens on a merge that
                                    // levels up. Example: inExpNow 5, inExpMax 9 and level 2 give
                                    // 5 + 4 = 9, so Merge(1).
                                    if (goSlot1.GetComponent<Cs_TopSlot>().tdSlot.inTopLv >= Cs_Main.instance.inNewTop - 1)
                                        goSlot1.GetComponent<Cs_TopSlot>().Merge(1);
                                    else if (Cs_Main.instance.inExpNow + goSlot0.GetComponent<Cs_TopSlot>().tdSlot.inTopLv * 2 >= Cs_Main.instance.inExpMax)
                                        goSlot1.GetComponent<Cs_TopSlot>().Merge(1);
                                    else
                                    {
                                        // Random.Range with ints excludes 10, so chance is 0 to 9
                                        // and the chance panel opens on one merge in ten. Cs_Main
                                        // then finishes that merge with Merge(2) or Merge(1).
                                        int chance = Random.Range(0, 10);
                                        if (chance == 0)
                                        {
                                            Cs_Main.instance.Panel_Chance(goSlot1);
                                            FirebaseAnalytics.LogEvent("pop_chance");
                                        }
                                        else
                                            goSlot1.GetComponent<Cs_TopSlot>().Merge(1);
                                    }
                                    
                                    // Experience uses the source level, read before the next line
                                    // empties the source slot.
                                    Cs_Main.instance.Exp(goSlot0.GetComponent<Cs_TopSlot>().tdSlot.inTopLv);
                                    goSlot0.GetComponent<Cs_TopSlot>().Set(null);
                                    FirebaseAnalytics.LogEvent("act_merge");
                                }
                                else
                                {
                                    goSlot0.GetComponent<Cs_TopSlot>().Cancel();
                                }
                            }
                            else
                            {
                                // 탑 종류가 다를 때 - 놓을 슬롯의 탑이 돌고 있지 않으면 교환
                                if (!goSlot1.GetComponent<Cs_TopSlot>().blRunning)
                                {
                                    // Different levels swap places when the target is not running.
                                    // The source data is held in TempData because setting goSlot0
                                    // first overwrites it.
                                    TopData TempData = goSlot0.GetComponent<Cs_TopSlot>().tdSlot;
                                    goSlot0.GetComponent<Cs_TopSlot>().Set(goSlot1.GetComponent<Cs_TopSlot>().tdSlot);
                                    goSlot1.GetComponent<Cs_TopSlot>().Set(TempData);
                                }
                                else
                                {
                                    goSlot0.GetComponent<Cs_TopSlot>().Cancel();
                                }
                            }
                        }
                    }
                    // 판매 버튼
                    else if (hit.collider.name == "Btn_Sell")
                    {
                        // The top returns to its slot before the sell panel opens for that slot.
                        goSlot0.GetComponent<Cs_TopSlot>().Cancel();
                        Cs_Shop.instance.BtnPanel_Sell(goSlot0);
                    }
                    // 벽
                    else if (hit.collider.tag == "Wall")
                    {
                        goSlot0.GetComponent<Cs_TopSlot>().Cancel();
                    }
                    // 슛
                    else if (hit.collider.tag == "Field")
                    {
                        // Shooting only happens while the field has room, checked as Cs_Main's
                        // inFieldNow against inFieldMax.
                        if (Cs_Main.instance.inFieldNow < Cs_Main.instance.inFieldMax)
                        {
                            // speed is the viewport displacement over the last three held frames,
                            // scaled by 7 into a force. Example: x moving from 0.40 to 0.55 gives
                            // speed.x 0.15 and a force of 1.05.
                            Vector3 speed = Vector3.zero;
                            speed.x = v3Pos.x - v3PrevPos.x;
                            speed.y = v3Pos.y - v3PrevPos.y;

                            FieldDrop(goSlot0, speed * 7, tdHand, tfTrans);
                            FirebaseAnalytics.LogEvent("act_shoot");
                        }
                        else
                        {
                            goSlot0.GetComponent<Cs_TopSlot>().Cancel();
                        }
                        
                    }
                    else
                    {
                        goSlot0.GetComponent<Cs_TopSlot>().Cancel();
                    }
                }
                else
                {
                    goSlot0.GetComponent<Cs_TopSlot>().Cancel();
                }
            }
            // 판매 버튼 끄기
            Cs_Main.instance.uiSell.GetComponent<TweenScale>().enabled = false;
            Cs_Main.instance.uiSell.transform.localScale = new Vector2(1, 1);

            tdHand = null;
            Set();
            // Zeroing v3Pos makes the next conversion place the cursor at the viewport's
            // lower-left corner.
            v3Pos = Vector3.zero;
            blGrab = false;
        }

        // Take into account if the camera is actually a UI camera
        if (uiCamera != null)
        {
            // Since the screen can be of different than expected size, we want to convert
            // mouse coordinates to view space, then convert that to world position.
            v3Pos.x = Mathf.Clamp01(v3Pos.x / Screen.width);
            v3Pos.y = Mathf.Clamp01(v3Pos.y / Screen.height);
            tfTrans.position = uiCamera.ViewportToWorldPoint(v3Pos);

            // For pixel-perfect results
            if (uiCamera.orthographic)
            {
                // Orthographic cameras get the local position rounded to whole units.
                Vector3 pos = tfTrans.localPosition;
                pos.x = Mathf.Round(pos.x);
                pos.y = Mathf.Round(pos.y);
                tfTrans.localPosition = pos;
            }
        }
        // No camera -- just use the mouse's screen position
        else
        {
            // Without a UI camera, v3Pos is taken as pixels, offset so the screen centre is the
            // origin, and rounded to whole pixels.
            v3Pos.x -= Screen.width * 0.5f;
            v3Pos.y -= Screen.height * 0.5f;
            v3Pos.x = Mathf.Round(v3Pos.x);
            v3Pos.y = Mathf.Round(v3Pos.y);
            tfTrans.localPosition = v3Pos;
        }
    }


    /// <summary>
    /// Empties the given slot through its Set with no argument.
    /// </summary>
    public void Sell(GameObject goSlot0)
    {
        goSlot0.GetComponent<Cs_TopSlot>().Set();
    }

    /// <summary>
    /// Turns a held top into a field object. The slot is switched to field state and the prefab
    /// spawned as a child of tfPosition, so it starts where the cursor is. It is named "go_" plus
    /// the slot name so Update can find it, moved under tfField (SetParent keeps its world
    /// position) and pushed with v3Speed.
    /// </summary>
    public void FieldDrop(GameObject goSlot, Vector3 v3Speed, TopData tdHand, Transform tfPosition)
    {
        goSlot.GetComponent<Cs_TopSlot>().Field();
        GameObject goTop = Instantiate(pfTop, tfPosition);
        goTop.name = "go_" + goSlot.name;
        goTop.GetComponent<Cs_Top>().Set(goSlot.name, tdHand);
        goTop.transform.SetParent(tfField);
        goTop.GetComponent<Rigidbody2D>().AddForce(v3Speed);
    }

    /// <summary>
    /// Hides the cursor sprite and does nothing once the cursor has been destroyed.
    /// </summary>
    public void Clear()
    {
        if (instance != null) Set();
    }

    /// <summary>
    /// Acts on the static instance rather than this object. A TopData shows its sprite at native
    /// size and null hides the sprite; the parameter hides the static tdHand field.
    /// </summary>
    public void Set(TopData tdHand = null)
    {
        if (tdHand != null) 
        {
            if (instance.uiSprite)
            {
                instance.uiSprite.enabled = true;
                instance.uiSprite.spriteName = tdHand.stSpriteName;
                instance.uiSprite.MakePixelPerfect();
            }
        }
        else
        {
            instance.uiSprite.enabled = false;
        }
    }


}
