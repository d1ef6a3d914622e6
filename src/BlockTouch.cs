/*
 * Works as the invisible touch area of a block. Each frame it tests every touch point against this
 * collider. On a hit it adds to Main.BlockErace, erases the parent BlockMain, bumps MoveBlockCount
 * on every PARTS_MoveBlock object, destroys Main.TutorialObj and deactivates itself.
 */
using UnityEngine;

public class BlockTouch : MonoBehaviour {    
    GameObject[] blocks;    // デバッグの事情（何故か触っていなくても消すと実行される修正用）
    GameObject parentObject;
    BlockMain parentScript;

    // Use this for initialization
    void Start() {
        // Fully transparent, so the area cannot be seen but can still be hit.
        this.GetComponent<SpriteRenderer>().color = new Color(0f, 0f, 0f, 0f);

        // 親オブジェクト
        parentObject = (transform.parent).gameObject;
        parentScript = parentObject.GetComponent<BlockMain>();
    }


    // Update is called once per frame
    void Update() {
        CheckMultiTouch();

        if (TouchThis_Multi == true || TouchThis_Mouse == true) {
            Main.BlockErace++;

            // 触られたので、なくなる
            parentScript.EraceBlock();

            // 消したブロックは当たり判定いらない
            Collider2D colli = GetComponent<Collider2D>();
            colli.enabled = false;

            // 移動するパーツがあったら移動する
            GameObject[] moveBlocks = GameObject.FindGameObjectsWithTag("PARTS_MoveBlock");
            foreach (GameObject moveBlock in moveBlocks) {
                PartsMoveBlock moveScript = moveBlock.GetComponent<PartsMoveBlock>();
                moveScript.MoveBlockCount++;
            }

            // なぞり説明オブジェクトは消しちゃう。
            Destroy(Main.TutorialObj);

            // Deactivation stops Update, so this erase sequence runs once per block.
            this.gameObject.SetActive(false);
        }
    }


    bool TouchThis_Multi = false;
    bool TouchThis_Mouse = false;
    void CheckMultiTouch() {
        TouchThis_Multi = false;
        // Any one of several simultaneous touches is enough.
        if (0 < Input.touchCount) {
            for (int i = 0; i < Input.touchCount; i++) {
                Touch touch = Input.GetTouch(i);

                // 論理座標に変換
                Vector2 pos = Camera.main.ScreenToWorldPoint(touch.position);

                // A zero direction tests just the point. The touch counts only when the collider
                // returned is this object's own.
                RaycastHit2D hit = Physics2D.Raycast(pos, Vector2.zero);
                if (hit.collider != null) {
                    if (hit.collider.gameObject == gameObject) {
                        TouchThis_Multi = true;
                    }
                }
            }
        }
    }
}
