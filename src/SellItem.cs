/*
 * Exposes a serialized array of sale entries, each pairing UI text for name, amount and price with
 * a numeric price and a button; the property returns the array itself.
 */
using System;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class SellItem : MonoBehaviour
{
    [SerializeField] private SellerItems[] sellerItems;
    public SellerItems[] SellerItems => sellerItems; 
}

[Serializable]
public class SellerItems
{
    [Tooltip("Название предмета")] public TextMeshProUGUI itemName;
    [Tooltip("Количество предмета")] public TextMeshProUGUI amount;
    [Tooltip("Цена предмета")] public double price;
    public TextMeshProUGUI priceText;
    [Tooltip("Лот предмета")] public Button button;
}
