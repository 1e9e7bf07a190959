/*
 * A single cell of a bomber level that also runs in the editor, so its sprite follows padType
 * while the level is edited. In play mode it spawns its spawnHere prefab as a child and reads its
 * grid coordinates from its name. Characters and bombs standing on it are found as its children.
 */
using EduUtils.GameUtil;
using UnityEngine;
using EduUtils.Visual;

[ExecuteInEditMode]
public class BomberPad : MonoBehaviour {

    public enum PadType{
        Open,
        Green,
        Gray,
        OpenBlocked,
        None
    }

    public GridPoint position;
    public BomberCharacter spawnHere;
    private PadType oldType = PadType.None;

    public ObjectSequence padSprite;

    public PadType padType;

    public bool hasFire = false;

    // Use this for initialization
    void Start() {

        if(Application.isPlaying) {
            this.Spawn();
        }

        string[] parts = gameObject.name.Split('_');
        // The name needs at least three underscore-separated parts with numbers in the second and
        // third, so pad_2_5 gives (2, 5); otherwise this throws.
        position = new GridPoint(int.Parse(parts[1]), int.Parse(parts[2]));
    }

    public void Spawn() {
        if(spawnHere != null) {
            BomberCharacter chr = Instantiate(spawnHere);
            // Expects the pad's grandparent to carry the PadGrid.
            chr.grid            = gameObject.transform.parent.parent.gameObject.GetComponent<PadGrid>();
            chr.currentPosition = this;
            chr.transform.parent        = this.gameObject.transform;
            chr.transform.localPosition = Vector3.zero;
        }
    }

    public bool canBeDestroyed() {
        if (this.padType == PadType.Gray) {
            return false;
        }
        return true;
    }

    public BomberCharacter[] getCharacters() {
        return this.gameObject.GetComponentsInChildren<BomberCharacter>();
    }

    public bool hasBomb() {
        return this.gameObject.GetComponentInChildren<BomberBomb>() != null;
    }

    // Update is called once per frame
    void Update () {
        // oldType starts as None, so the first Update always sets the sprite. Open and OpenBlocked
        // share child 2, and None changes nothing.
        if(oldType != padType) {
            oldType = padType;
            switch (padType) {
                case PadType.Open:
                    padSprite.setCurrentChildIndex(2);
                    break;
                case PadType.OpenBlocked:
                    padSprite.setCurrentChildIndex(2);
                    break;
                case PadType.Green:
                    padSprite.setCurrentChildIndex(1);
                    break;
                case PadType.Gray:
                    padSprite.setCurrentChildIndex(0);
                    break;
            }
        }
    }
}
