/*
 * Shows a card's data in the scene: Initialize copies the description and one material per layer
 * renderer from the assigned CardData, and every frame the card bobs and sways around a base yaw
 * of 180 degrees.
 */
using System.Collections.Generic;
using TMPro;
using UnityEngine;

public class Card : MonoBehaviour
{
    public CardData data;
    public List<MeshRenderer> layers;
    public TextMeshProUGUI description;

    public void Initialize()
    {
        description.text = data.description;

        for (int i = 0; i < layers.Count; i++)
        {
            // Renderers beyond the data's material count are hidden; with 4 renderers and 2
            // materials, renderers 2 and 3 are turned off.
            if (data.layers.Count <= i)
            {
                layers[i].gameObject.SetActive(false);
                continue;
            }
            layers[i].gameObject.SetActive(true);
            layers[i].material = data.layers[i];
        }
    }

    void Hover()
    {
        transform.localPosition = new Vector3(transform.localPosition.x, Mathf.Cos(Time.time) * 0.1f, transform.localPosition.z);
        transform.localRotation = Quaternion.Euler(Mathf.Cos(Time.time) * 10, 180 + Mathf.Sin(Time.time) * 10, transform.localRotation.eulerAngles.z);
    }
    void Update()
    {
        Hover();
    }

    
}
