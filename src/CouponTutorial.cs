/*
 * Three public phase methods with empty bodies; calling any does nothing.
 */
using UnityEngine;

public class CouponTutorial : MonoBehaviour
{
    public void Phase1()
    {
    }
    public void Phase2()
    {
    }
    public void Phase3()
    {
    }
}
