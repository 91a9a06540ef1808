using System;

namespace Selratia.Biz.ObjectViewer3D.Material.BRDF.Unused;

/// <summary>Simple test BRDF that encodes the azimuth angle in the blue channel.</summary>
public class SimpleBrdf : BRDFBase
{
    public SimpleBrdf(int steps = 64)
        : base(steps, "BRDF", "BRDF.frag")
    {
    }

    /// <summary>Calculates the BRDF color at the given parameters.</summary>
    /// <param name="thetaIn">angle of the incomming light ray</param>
    /// <param name="thetaOut">angle of the outgoing light ray</param>
    /// <param name="phi">azimuth angle ( angle around the surface normal)</param>
    public override float[] CalculateBRDF(double thetaIn, double thetaOut, double phi)
    {
		// phi ranges from 0 to pi, so blue goes from 0 to 1 while red and green stay at 0.
		return [0, 0, (float)(phi / Math.PI),];
	}
}
