// Stand-in for 2D Toolkit's tk2dSprite: a named sprite with a colour, flips and a sorting order.
using UnityEngine;

public class tk2dSpriteDefinition
{
    public string name;
}

public class tk2dSprite : MonoBehaviour
{
    // Set by the host when it builds a scene; public so that clones keep them.
    public string spriteName = "";
    public Color spriteColor = Color.white;
    public bool FlipX;
    public bool FlipY;
    public int sortingOrder;

    private tk2dSpriteDefinition definition;

    public tk2dSpriteDefinition CurrentSprite
    {
        get
        {
            if (definition == null || definition.name != spriteName)
            {
                definition = new tk2dSpriteDefinition { name = spriteName };
            }
            return definition;
        }
    }

    public Color color
    {
        get { return spriteColor; }
        set { spriteColor = value; }
    }

    // Kept on the MeshRenderer of this object when there is one, as tk2d draws through it.
    public int SortingOrder
    {
        get
        {
            MeshRenderer mesh = GetComponent<MeshRenderer>();
            return mesh != null ? mesh.sortingOrder : sortingOrder;
        }
        set
        {
            sortingOrder = value;
            MeshRenderer mesh = GetComponent<MeshRenderer>();
            if (mesh != null)
            {
                mesh.sortingOrder = value;
            }
        }
    }

    public void SetSprite(string name)
    {
        spriteName = name;
    }
}
