/*
 * Asset describing one card; Deck picks a card's effect by the string in name, which hides
 * Object.name.
 */
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu(fileName = "Card", menuName = "Card")]
public class CardData : ScriptableObject
{
    [Header("Info")]
    public new string name;
    public string description;
    public List<Material> layers;
    public AudioClip theme;
    public bool loop;

}
