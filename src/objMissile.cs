/*
 * Moves a missile straight up and cuts it where it passes through blocks. Each physics step adds
 * getBulletSpeed to y. The missile is destroyed once y reaches 2000 or its sprite is 40 or less
 * tall. Its box collider hangs below its position, so the position marks the missile's top end.
 */
using UnityEngine;

public class objMissile : MonoBehaviour {

    private UISprite thisSprite;

	void Start ()
    {
        thisSprite = GetComponent<UISprite>();
	}

	void FixedUpdate ()
    {
        if (dataSystem.getStatus())
        {
            if (transform.localPosition.y >= 2000 || thisSprite.height <= 40)
            {
                Destroy(gameObject);
            }

            transform.localPosition += new Vector3(0f, dataSystem.getBulletSpeed(), 0f);
        }
    }

    private void OnTriggerStay(Collider hit)
    {
        switch (hit.gameObject.tag)
        {
            case "Block":
                if (hit.GetComponent<BoxCollider>().isTrigger)
                {
                    float[] blkInfo = hit.GetComponent<objBlock>().getInfo();
                    float blkTop = hit.transform.localPosition.y + blkInfo[1] / 2;
                    float blkBottom = hit.transform.localPosition.y - blkInfo[1] / 2;

                    // If the missile reaches above the block, the part above is respawned from
                    // Missiles/ plus this object's name, 20 shorter than the gap to the block top;
                    // the name must match a prefab there.
                    if (transform.localPosition.y > blkTop)
                    {
                        GameObject instObject = NGUITools.AddChild(transform.parent.gameObject, (GameObject)Resources.Load("Missiles/" + gameObject.name));
                        instObject.name = gameObject.name;
                        instObject.transform.localPosition = transform.localPosition;
                        instObject.GetComponent<UISprite>().height = (int)(transform.localPosition.y - blkTop - 20);
                        instObject.GetComponent<BoxCollider>().size = new Vector3(instObject.GetComponent<BoxCollider>().size.x, instObject.GetComponent<UISprite>().height, instObject.GetComponent<BoxCollider>().size.z);
                        instObject.GetComponent<BoxCollider>().center = new Vector3(0f, -(instObject.GetComponent<UISprite>().height / 2), 0f);
                    }
                    // This missile keeps only the part below the block and moves to 10 above the
                    // block bottom. For a top at 500 and a block centred at 300 that is 100 tall,
                    // the copy is 130 tall and this one loses 250.
                    thisSprite.height -= (int)(transform.localPosition.y - blkBottom);
                    GetComponent<BoxCollider>().size = new Vector3(GetComponent<BoxCollider>().size.x, thisSprite.height, GetComponent<BoxCollider>().size.z);
                    GetComponent<BoxCollider>().center = new Vector3(0f, -(thisSprite.height / 2), 0f);
                    transform.localPosition = new Vector3(transform.localPosition.x, blkBottom + 10, transform.localPosition.z);
                }
                break;
        }
    }
}
