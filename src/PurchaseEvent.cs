/*
 * A non-generic UnityEvent taking a Purchasable, so Unity can serialize and edit it.
 */
using UnityEngine;
using System;
using UnityEngine.Events;

[Serializable]
public class PurchaseEvent : UnityEvent<Purchasable>{
}
