/*
 * An empty MonoBehaviour in the Shop namespace that declares no members.
 */
using Player.Interaction;
using UnityEngine;

namespace Shop
{
    public class ShopPresenter : MonoBehaviour
    {
    }
}
