/*
 * Moves a light's intensity back and forth between a minimum and a maximum each frame. It rises or
 * falls at variationSpeed per second and reverses at either bound.
 */
using System;
using UnityEngine;

[Serializable]
public partial class Light_Variation : MonoBehaviour
{
    public Light_Variation()
    {
        this.minIntensity = 1;
        this.maxIntensity = 2;
        this.variationSpeed = 1;
        this.enableVariation = true;
        this.increase = true;
    }

    public virtual void Update()
    {
        // decrease is reset to the opposite of increase every frame, so only one of the two
        // adjustments below runs.
        if (this.increase)
        {
            this.decrease = false;
        }
        else
        {
            this.decrease = true;
        }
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
        // Intensity is not clamped. With speed 1, 1.9 plus a 0.2-second frame gives 2.1, which
        // then flips the direction.
        if (!(this.light.intensity < this.maxIntensity))
        {
            this.increase = false;
        }
        if (!(this.light.intensity > this.minIntensity))
        {
            this.increase = true;
        }
    }

    public virtual void Main()
    {
    }
}
