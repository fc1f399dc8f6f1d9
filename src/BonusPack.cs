using UnityEngine;

public class BonusPack : MonoBehaviour
{
    //# Types of packs
    private enum PackType
    {
        HealthPack
    }

    //# Type of bonus that the pack offers
    [SerializeField]
    private PackType pack;

    //# Amount of life or other resource the pack is worth
    [SerializeField]
    private float bonusAmount;

    //-- Pickup --
    private void OnTriggerEnter(Collider collider)
    {
        // Uses the root's tag, so any child collider of the tank counts. The root must carry the
        // Player component.
        if (collider.gameObject.transform.root.tag == "Player")
        {
            switch (pack)
            {
                //-- Health pack --
                case PackType.HealthPack:
                    // AddHealth clamps at max health, so a pack picked up at full health adds
                    // nothing.
                    collider.gameObject.transform.root.GetComponent<Player>().AddHealth(bonusAmount);
                    break;
            }

            //-- Destroy pickup object --
            Destroy(transform.parent.gameObject);
        }
    }
}
