using System;

namespace Selratia.Compute.Services.Numerics;

public class Eigen
{
	/*
	 * --------- Tred2 + Tqli = Eigen ----------
	 *
	 * calculates eigenvectors and eigenvalues of a real symmetric ("Eigen") matrix HESSE.
	 *
	 * N: row- = column-dimension of a, z, and d,
	 * VECTORS:	if 1 then Eigenvectors are determined, else not,
	 * D: on return - eigenvalues (unordered) of HESSE,
	 * Z: on return - matrix of the orthogonal transformation which diagonalises a = HESSE.
	 */
	public static void eigen(double[][] z, double[] d, int n, int vectors)
	{
		// Holds the off-diagonal elements of the tridiagonal matrix.
		var tred2_e = new double[n];   // local:  auxiliary vector in function tred2
		double b, c, f, g, h, i, j;    // TRED2 local variables

		int iend = n - 1, l, jj, j1, k;
        for (; iend > 0; iend--)
        {        // for I := N-1 downto 1 do
			k = iend - 1;
			h = 0.0;         //   H := 0.0;
			g = z[iend][k];  //   G := z[I,klei];   { g = HESSE[n-1, n-2] }
			f = g;           //   F := G;

			if (k != 0)
			{                // if L > 0 then      { n > 2 }
				for (jj = 0; jj <= k; jj++) h += z[iend][jj] * z[iend][jj];       // for K := 0 to L do

				// Row is already reduced; skipping the transform avoids dividing by a near-zero
				// norm.
				if (h < 1.0e-18)     //     if (H < 1.e-38) then 
				{ g = h = 0.0; }
				else
				{                   //     else
					g = Math.Sqrt(h);       //       G := sqrt(H);
					// The sign of g is chosen opposite to f so that f - g does not cancel.
					if (f > 0.0) g = -g;    //       if (F > 0.) then G := -G;
					z[iend][k] = f - g; //       z[I,klei] := F-G;
					h = -g * z[iend][k];//       H := -G*z[I,klei];
					f = 0.0;                //       F := 0.; 
					
					for (jj = 0; jj <= k; jj++)
					{    //       for J := 0 to LL do 
						j = 0.0;                //       J := 0.; 
						for (j1 = 0; j1 <= jj; j1++) j += z[jj][j1] * z[iend][j1]; // for K := 0 to J do
						for (j1 = jj + 1; j1 <= k; j1++) j += z[j1][jj] * z[iend][j1]; //       for K := J + 1 to L do
						z[jj][iend] = z[iend][jj] / h;     //         z[J,I] := z[I,J] / H; 
						tred2_e[jj] = j / h;           //       TRED2_e[J] := J / H; 
						f += j * z[jj][iend];          //       F := F + J*z[J,I]; 
					}

					f /= h + h;      //       F := 0.5*F/H;

					for (jj = 0; jj <= k; jj++)
                        tred2_e[jj] -= f * z[iend][jj]; // for J := 0 to L do TRED2_e[J] := TRED2_e[J] - F*z[I,J];

					for (jj = 0; jj <= k; jj++)
					{                 //       for J := 0 to L do
						f = z[iend][jj];  //         F := z[I,J];
						j = tred2_e[jj];   //         J := TRED2_e[J];                               
						for (j1 = 0; j1 <= jj; j1++)     //         for K := 0 to J do
							z[jj][j1] -= f * tred2_e[j1] + z[iend][j1] * j; //           z[J,K] := z[J,K] - F*TRED2_e[K] - z[I,K]*J;
					}
				}
			}

			d[iend] = z[iend][iend];  // d[I] := z[I,I];
			z[iend][iend] = h;        // z[I,I] := H;
			tred2_e[k] = g;            // TRED2_e[L] := G;
		}              // next I

		d[0] = z[0][0];    // d[0] := z[klei,klei];

		if (vectors != 0)
		{           // 'Transformationsmatrizen aufbauen
			z[0][0] = 1.0;     // z[klei,klei] := 1.;

			for (iend = 1; iend < n; iend++)
			{          // for I := 1 to N do
				k = iend - 1;   // K := I - 1;

				// Only rows where a Householder transform was applied (h > 0) contribute to the
				// accumulated eigenvectors.
				if (z[iend][iend] > 0.0)
				{       //  if z[I,I] <> 0 then
					for (jj = 0; jj <= k; jj++)
					{     //    for J := 0 to K do
						j = 0.0;      //      J := 0.;
						for (j1 = 0; j1 <= k; j1++) j += z[iend][j1] * z[jj][j1];  //      for L := 0 to K do J := J + z[I,L]*z[J,L];
						for (j1 = 0; j1 <= k; j1++) z[jj][j1] -= j * z[j1][iend]; //      for L := 0 to K do z[J,L] := z[J,L] - J*z[L,I];
					}
				}

				z[iend][iend] = 1.0;  //   z[I,I] := 1.;

				for (jj = 0; jj <= k; jj++)
					z[iend][jj] = z[jj][iend] = 0.0;   //   for J := 0 to K do z[I,J] := 0.; z[J,I] := 0.;      
			}    // end;
		}  // end (var. section 2)

		// Eigenwertanalyse

		for (j1 = 0; j1 + 1 < n;)
		{     // for L := 0 to N - 2 do (update deflation parameter)
			for (jj = j1; jj < n - 1; jj++)
            {    // for qll := L to N-1 do
				// Looks for a negligible off-diagonal element relative to its neighbouring
				// diagonal entries, which splits the matrix; if it is the first one, that
				// eigenvalue has converged.
				if (Math.Abs(tred2_e[jj]) <= 1.0e-14 * (Math.Abs(d[jj]) + Math.Abs(d[jj + 1]))) break;   //  {if |TRED2_e[qll]| < 1.e-38 then break; without losing accuracy}
			}

			if (jj != j1)
			{         // if QLL <> L   { calc shift from lower 2x2 block of d, e }
				// The shift comes from the 2x2 block at j1; the sign choice in the next line
				// avoids cancellation.
				g = (d[j1 + 1] - d[j1]) / (2.0 * tred2_e[j1]);   //    G := (D[L+1] - D[L]) / (2.*TRED2_e[L]);
				i = Math.Sqrt(g * g + 1.0);                    //    I := sqrt(G*G + 1.);
				g += (g < 0.0) ? -i : i;                       //    if (G<0.) then G := G - I else G := G + I;
				g = d[jj] - d[j1] + tred2_e[j1] / g;              //    G := D[QLL] - D[L] + TRED2_e[L] / G;  { shift of D from QLL order }

				j = c = 1.0;                                    //    J := 1.; C := 1.; { matrix P: all diagonal elements }
				h = 0.0;

				// Sweeps Givens rotations back up from the split point to j1, choosing the branch
				// with the larger divisor so the ratio stays within one.
				for (k = jj - 1; k >= j1; k--)
                {    //    for K := QLL - 1 downto L do
					f = j * tred2_e[k];
					b = c * tred2_e[k];
					if (Math.Abs(f) < Math.Abs(g))
                    {       //       if (abs(F)<abs(G)) then begin  { Triangular transf. }
						j = f / g;                     //         J := F / G;
						i = Math.Sqrt(j * j + 1.0);             //         I := sqrt(J*J + 1.);
						tred2_e[k + 1] = g * i;         //         TRED2_e[K+1] := G * I;
						c = 1.0 / i;                    //         C := 1. / I;
						j *= c;                         //         J := J * C;
					}
					else
					{                           //       end else begin
						c = g / f;                     //         C := G / F;
						i = Math.Sqrt(c * c + 1.0);             //         I := sqrt(C*C + 1.);
						tred2_e[k + 1] = f * i;         //         TRED2_e[K+1] := F * I;
						j = 1.0 / i;                    //         J := 1. / I;
						c *= j;                         //         C := C * J;
					}                           //       end;
					
					g = d[k + 1] - h;              //       G := D[K+1] - H;
					i = (d[k] - g) * j + 2.0 * c * b;   //       I := (D[K] - G) * J + 2. * C * B;
					h = j * i;                     //       H := J * I; 
					d[k + 1] = g + h;              //       D[K+1] := G + H;  { update d }

					g = c * i - b;                 //       G := C * I - B;   { g: error if V is wanted }

					// Each rotation is also applied to rows k and k+1 of z, so the eigenvectors
					// are stored as rows.
					if (vectors != 0)
                    {       //       if VECTORS then begin
						for (l = 0; l < n; l++)
                        {    //         for I := 0 to N-1 do begin
							f = z[k + 1][l];            //           F := z[K+1,I];
							z[k + 1][l] = j * z[k][l] + c * f; //           z[K+1,I] := J * z[K,I] + C * F;
							z[k][l] = c * z[k][l] - j * f;   //           z[K,I] := C * z[K,I] - J * F;
						}                        //         end;
					}                           //       end;
				}     //    end;                         

				d[j1] -= h; tred2_e[j1] = g; tred2_e[jj] = 0.0;  //    D[L] := D[L] - H; TRED2_e[L] := G; TRED2_e[QLL] := 0.; { update d, e }
			}               // end;
			else
				j1++;         //   else inc(L);             { no transformation necessary? }
		}     // end;

		// Selection sort putting eigenvalues in descending order, with the eigenvector rows
		// swapped to match.
		for (k = 0; k < n; k++)
        {          // { sorting of D, z }
			jj = k;
			h = d[k];

			for (l = k + 1; l < n; l++)
            {    //   for I := K + 1 to N - 1 do
				if (d[l] > h)
                {           //     if (D[I] > H) then begin 
					jj = l;           //       QLL := I;
					h = d[l];         //       H := D[I];
				}              //     end;
			}              //   end;

			d[jj] = d[k]; d[k] = h;        //   D[QLL] := D[K];  { swap D[QLL], D[K] }

			if (vectors != 0)
			{       //   if VECTORS then begin
				j = z[jj][0];                  //     J := z[QLL,0];   { swap z[QLL,*], z[K,*] }
				for (l = 1; l < n; l++)
                {   //     for I := 1 to N - 1 do
					if (Math.Abs(j) < Math.Abs(z[jj][l]))   //       if j < z[QLL,I] then
						j = z[jj][l];       //         J := z[QLL,I];
				}       //       end;
				
				// Flips each vector's sign so its largest-magnitude component is positive, making
				// the output deterministic.
				j1 = (j < 0.0) ? 1 : 0; //       L := 0; if (J < 0.) then L := 1;

				for (l = 0; l < n; l++)
                {    //       for I := 0 to N - 1 do 
					h = z[jj][l];             //         H := z[QLL,I]; 
					z[jj][l] = z[k][l];       //         z[QLL,I] := z[K,I];
					z[k][l] = (j1 != 0) ? -h : h; //         z[K,I] := H; if (L <> 0) then z[K,I] := -H;
				}                  //       end; 
			}              //   end;         
		}     // end;
	}
}
