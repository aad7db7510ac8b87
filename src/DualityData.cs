/*
 * Asset pairing two card assets, card1 and card2, under one name.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "Duality", menuName = "Duality")]
public class DualityData : ScriptableObject
{
    [Header("Info")]
    public new string name;
    public CardData card1;
    public CardData card2;
}
