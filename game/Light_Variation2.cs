/*
 * Makes a light's intensity swing between minIntensity and maxIntensity, stepping by
 * variationSpeed times the frame time and turning back once a bound is reached or passed.
 */
using System;
using UnityEngine;

[Serializable]
public partial class Light_Variation2 : MonoBehaviour
{
    public Light_Variation2()
    {
        this.minIntensity = 1;
        this.maxIntensity = 2;
        this.variationSpeed = 1;
        this.enableVariation = true;
        this.increase = true;
    }

    public virtual void Update()
    {
        if (this.increase)
        {
            this.decrease = false;
        }
        else
        {
            this.decrease = true;
        }
        // When variation is disabled the intensity stays put, though the bound checks below still
        // run.
        if (this.enableVariation)
        {
            if (this.increase)
            {
                this.light.intensity = this.light.intensity + (this.variationSpeed * Time.deltaTime);
            }
            if (this.decrease)
            {
                this.light.intensity = this.light.intensity - (this.variationSpeed * Time.deltaTime);
            }
        }
        if (!(this.light.intensity < this.maxIntensity))
        {
            this.increase = false;
        }
        // Since increase only flips at a bound, the direction holds between the bounds, giving a
        // steady ramp up and down.
        if (!(this.light.intensity > this.minIntensity))
        {
            this.increase = true;
        }
    }

    public virtual void Main()
    {
    }
}
