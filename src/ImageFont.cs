/*
 * Draws a numeric string as a row of Image children, one per character, using sprites indexed by
 * digit value. The template image serves as the first slot. Further slots are cloned under this
 * transform on demand and kept in a pooled list, so a shorter later string only hides the surplus.
 * Awake must run before mText is set, since it creates that list.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ImageFont : MonoBehaviour
{
    [SerializeField] private Image imageN;
    
    [SerializeField] private Sprite[] spritesN;

    private List<Image> numbers;
    public string mText
    {
        set
        {
            for (int i = 0; i < value.Length; i++)
            {
                Image img;
                if (i < numbers.Count)
                {
                    img = numbers[i];
                    img.gameObject.SetActive(true);
                }
                else
                {
                    img = Instantiate(imageN.gameObject, transform).GetComponent<Image>();
                    img.gameObject.SetActive(true);
                    numbers.Add(img);
                }
                
                // Index 10 holds the dot sprite and index 11 the comma; without them the slot is
                // hidden.
                if (value[i] == '.')
                {
                    if (spritesN.Length > 10)
                    {
                        img.sprite = spritesN[10];
                        img.SetNativeSize();
                    }
                    else
                    {
                        img.gameObject.SetActive(false);
                    }
                }
                else if (value[i] == ',')
                {
                    if (spritesN.Length > 11)
                    {
                        img.sprite = spritesN[11];
                        img.SetNativeSize();
                    }
                    else
                    {
                        img.gameObject.SetActive(false);
                    }
                }
                else
                {
                    // Other characters are parsed as digits, so "7" picks spritesN[7], and a
                    // non-digit makes int.Parse throw.
                    img.sprite = spritesN[int.Parse(value[i].ToString())];
                    img.SetNativeSize();
                }
            }

            // After "123" then "5", this hides slots 1 and 2.
            for (int i = value.Length; i < numbers.Count; i++)
            {
                numbers[i].gameObject.SetActive(false);
            }
        }
    }
    
    private void Awake()
    {
        numbers = new List<Image> {imageN};
    }
}
