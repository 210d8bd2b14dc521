/*
 * Converts positions between geographic latitude and longitude and two transverse Mercator grids
 * by chaining private steps. Those steps are parsing degree-minute strings, geodetic-to-geocentric
 * conversion, a fixed shift and rotation between two datums, the reverse geocentric-to-geodetic
 * step, and the forward or inverse grid projection. Each step takes its ellipsoid as a semi-major
 * axis and flattening pair, so the public methods switch that pair between steps and the order of
 * calls matters. No state is kept between calls, and every intermediate value moves through ref
 * parameters. The public methods return false when an exception escapes them and otherwise write
 * their results through ref arguments.
 */
using System;

namespace Teldevex.Heureka.Mobile.BusinessLayer.HeuInventory
{
    public class Transform
    {

        /// <summary>
        /// The longitude must be padded before parsing because the parser reads fixed character
        /// positions. Only exceptions escaping this method give false. The inner steps catch
        /// their own, but the parsers pass theirs on, so a malformed sentence gives false. A null
        /// longitude throws in the padding step and does return false.
        /// </summary>
        public bool WGS84_TO_RT90(string sNEMA_Long, string sNEMA_Lat, double EllipsoidHeight, ref double X, ref double Y, ref double Height)
        {
            // a and e hold the semi-major axis and flattening of whichever ellipsoid the next step
            // uses. e is a flattening, not an eccentricity: each step receives it as f and turns
            // it into f(2-f).
            double a, e;
            double X99 = 0.0;
            double Y99 = 0.0;
            double Z99 = 0.0;
            double X2990 = 0.0;
            double Y2990 = 0.0;
            double Z2990 = 0.0;

            try
            {
                sNEMA_Long = _padLongitude(sNEMA_Long);
                double dLat, dLong;
                // The latitude is parsed as given, without padding, so it needs its two degree
                // digits.
                dLat = _ConvertNemaLatToDecimal(sNEMA_Lat);
                dLong = _ConvertNemaLongToDecimal(sNEMA_Long);

                a = 6378137;
                e = 0.003352810681182319;
                // The geodetic position plus ellipsoid height becomes earth-centred X99, Y99 and
                // Z99 on the first ellipsoid, and these feed the datum shift unchanged.
                _Transformation_From_LatLong_To_Cartesian(a, e, dLat, dLong, EllipsoidHeight, ref X99, ref Y99, ref Z99);
                _Transformation_SWEREF99_To_RT90(X99, Y99, Z99, ref X2990, ref Y2990, ref Z2990);
                // The switch has to come after the datum shift and before the geocentric point is
                // turned back into latitude and longitude, because the shifted point is expressed
                // on the second ellipsoid.
                a = 6377397.155;
                e = 0.003342773182174806;
                // dLat and dLong are reused as outputs here. Height receives the ellipsoid height
                // on the second ellipsoid, and that is what the caller gets back.
                _Transformation_From_Cartesian_To_LatLong(a, e, X2990, Y2990, Z2990, ref dLat, ref dLong, ref Height);
                // X is the northing and Y the easting, because the grid step adds its false
                // northing to X and its false easting to Y.
                _Transformation_LatLong_To_SwedishGrid(a, e, dLat, dLong, ref X, ref Y);
                return true;
            }
            catch { return false; }

        }
        /// <summary>
        /// x90 and y90 are the northing and easting on the first grid, and x99 and y99 come back in
        /// the same order on the TM grid.
        /// </summary>
        public bool RT90_TO_SWEREF99TM(double x90, double y90, ref double x99, ref double y99)
        {
            try
            {
                double Latitude = 0.0;
                double Longitude = 0.0;
                double EllipsoidHeight = 0;

                // Latitude and longitude leave this call already on the second datum and in
                // decimal degrees, which is what the TM projection expects.
                _Transform_SwedishGridRT90_To_LatLongSWEREF99(x90, y90, ref Latitude, ref Longitude);
                Transform_LatLongSWEREF99_To_SWEREF99TM(Latitude, Longitude,
                    EllipsoidHeight, ref x99, ref y99);

                return true;
            }
            catch { return false; }
        }
        /// <summary>
        /// Fixes the ellipsoid pair for the TM projection, so callers supply only degrees.
        /// </summary>
        private void Transform_LatLongSWEREF99_To_SWEREF99TM(double Latitude,
            double Longitude, double EllipsoidHeight, ref double X99, ref double Y99)
        {
            double a = 6378137;
            double e = 0.003352810681182319;
            Transformation_LatLong_To_SWEREF99TM(a, e, Latitude, Longitude,
                ref X99, ref Y99);
        }
        /// <summary>
        /// Forward transverse Mercator projection with a central meridian of 15 degrees, a scale of
        /// 0.9996 and a false easting of 500000. It uses the same series as the grid projection
        /// further down, with different constants.
        /// </summary>
        private void Transformation_LatLong_To_SWEREF99TM(double a, double f, double Latitude,
            double Longitude, ref double X, ref double Y)
        {
            double PI = 3.14159265358979;
            double rho;
            double M;
            double d, d2, d3, d4;
            double dLat, dLong;
            double ad1, bd1, cd1, dd1;
            double ad2, bd2, cd2, dd2;
            //Constants to be used
            double dCentralMeridian = 15.0 * PI / 180;
            double dFalseEasting = 500000.0;
            double dFalseNorthing = 0;

            double dScaleMultip = 0.9996;

            // N2 is the third flattening n = f/(2-f). D is the rectifying radius, scaled by 1 +
            // n²/4 + n⁴/64, which is where 0.25 and 0.015625 come from.
            double N2 = f / (2.0 - f);
            double D = (a / (1.0 + N2)) * (1.0 + 0.25 * Math.Pow(N2, 2.0) + 0.015625 * Math.Pow(N2, 4.0));

            // rho is the first eccentricity squared, e² = f(2-f).
            rho = (f * (2.0 - f));

            dLat = Latitude * PI / 180;
            dLong = Longitude * PI / 180;

            d = rho;
            d2 = (rho * (5.0 * rho - Math.Pow(rho, 2.0))) / 6.0;
            d3 = (rho * (104.0 * Math.Pow(rho, 2.0) - 45.0 * Math.Pow(rho, 3.0))) / 120.0;
            d4 = (rho * (1237.0 * Math.Pow(rho, 3.0))) / 5040.0;

            // M is the conformal latitude, computed by a series in sines of the latitude with
            // coefficients d to d4.
            M = dLat - Math.Sin(dLat) * Math.Cos(dLat) * (d + d2 * Math.Pow(Math.Sin(dLat), 2.0) + d3 * Math.Pow(Math.Sin(dLat), 4.0) + d4 * Math.Pow(Math.Sin(dLat), 6.0));

            // ad1 is the offset from the central meridian in radians. bd1 and dd1 are the
            // spherical projected coordinates, with dd1 = atanh(cd1) written as half a log.
            // Example: on the central meridian ad1 = 0, so cd1 = 0, dd1 = 0 and bd1 = M.
            ad1 = dLong - dCentralMeridian;
            bd1 = Math.Atan((Math.Tan(M)) / (Math.Cos(ad1)));
            cd1 = Math.Cos(M) * (Math.Sin(ad1));
            // If cd1 reaches 1 or -1, the log yields infinity or NaN instead of throwing.
            dd1 = Math.Log((1.0 + cd1) / (1.0 - cd1)) / 2.0;

            // ad2 to dd2 are the coefficients in powers of n that correct the spherical result to
            // the ellipsoid. bd2 and cd2 write their powers as products of Math.Pow calls, which
            // gives the same values.
            ad2 = (0.5 * N2) - ((2.0 / 3.0) * Math.Pow(N2, 2.0)) + ((5.0 / 16.0) * Math.Pow(N2, 3.0)) + ((41.0 / 180) * Math.Pow(N2, 4.0));
            bd2 = (13.0 / 48.0) * Math.Pow(N2, 1.0) * Math.Pow(N2, 1.0) - (3.0 / 5.0) * Math.Pow(N2, 1.0) * Math.Pow(N2, 2.0) + (557.0 / 1440.0) * Math.Pow(N2, 1.0) * Math.Pow(N2, 3.0);
            cd2 = (61.0 / 240.0) * Math.Pow(N2, 3.0) - (103.0 / 140.0) * Math.Pow(N2, 3.0) * Math.Pow(N2, 1.0);
            dd2 = (49561.0 / 161280.0) * Math.Pow(N2, 4.0);

            // Continuing the central-meridian example, every sinh term is zero, so Y equals the
            // false easting of 500000 exactly.
            X = dFalseNorthing + dScaleMultip * D * (bd1 + ad2 * Math.Sin(2.0 * bd1) * _Cosh(2.0 * dd1) + bd2 * Math.Sin(4.0 * bd1) * _Cosh(4.0 * dd1) + cd2 * Math.Sin(6.0 * bd1) * _Cosh(6.0 * dd1) + dd2 * Math.Sin(8.0 * bd1) * _Cosh(8.0 * dd1));
            Y = dFalseEasting + dScaleMultip * D * (dd1 + ad2 * Math.Cos(2.0 * bd1) * _Sinh(2.0 * dd1) + bd2 * Math.Cos(4.0 * bd1) * _Sinh(4.0 * dd1) + cd2 * Math.Cos(6.0 * bd1) * _Sinh(6.0 * dd1) + dd2 * Math.Cos(8.0 * bd1) * _Sinh(8.0 * dd1));

        }
        /// <summary>
        /// Inverse of the grid projection with central meridian 15°48'29.8", about 15.80828
        /// degrees, a false easting of 1500000 and a scale of 1.
        /// </summary>
        private void _Transformation_SwedishGridRT90_To_LatLong(double a, double f, double X, double Y, ref double Latitude, ref double Longitude)
        {
            double PI = 3.14159265358979;
            double rho;
            double Kssjtabort, D, S, K, dk;
            double Zeta, Lambda, Thetal, Zetal, Eta, Etal;
            double R, s, t;
            double dCentralMeridian = (15.0 + (48.0 / 60.0) + (29.8 / 3600.0)) * PI / 180;
            double dFalseNorthing = 0;
            double dFalseEasting = 1500000;
            double dScaleMultip = 1;

            double N_tmp = f / (2.0 - f);
            D = (a / (1.0 + N_tmp)) * (1.0 + 0.25 * Math.Pow(N_tmp, 2.0) + 0.015625 * Math.Pow(N_tmp, 4.0));

            rho = f * (2.0 - f);

            // Zeta and Eta are the northing and easting reduced to the unit sphere. This must run
            // before D is overwritten further down.
            Zeta = (X - dFalseNorthing) / (dScaleMultip * D);
            Eta = (Y - dFalseEasting) / (dScaleMultip * D);

            // dk, K, Kssjtabort and S are the inverse series coefficients in n.
            dk = 0.5 * N_tmp - 2.0 / 3.0 * Math.Pow(N_tmp, 2.0) + 37.0 / 96.0 * Math.Pow(N_tmp, 3.0) - 1.0 / 360.0 * Math.Pow(N_tmp, 4.0);
            K = 1.0 / 48.0 * Math.Pow(N_tmp, 2.0) + 1.0 / 15.0 * Math.Pow(N_tmp, 3.0) - 437.0 / 1440.0 * Math.Pow(N_tmp, 4.0);
            Kssjtabort = 17.0 / 480.0 * Math.Pow(N_tmp, 3.0) - 37.0 / 840.0 * Math.Pow(N_tmp, 4.0);
            S = 4397.0 / 161280.0 * Math.Pow(N_tmp, 4.0);
            // From here on D is reused as the first latitude series coefficient e² + e⁴ + e⁶ + e⁸.
            // Moving this assignment above the Zeta and Eta lines would divide by the wrong value.
            D = rho + Math.Pow(rho, 2.0) + Math.Pow(rho, 3.0) + Math.Pow(rho, 4.0);
            R = -7.0 / 6.0 * (Math.Pow(rho, 2.0) + (17.0 / 7.0) * Math.Pow(rho, 3.0) + (30.0 / 7.0) * Math.Pow(rho, 4.0));
            s = (1.0 / 120.0) * (224 * Math.Pow(rho, 3.0) + 889 * Math.Pow(rho, 4.0));
            t = -(4279.0 / 5040.0) * (Math.Pow(rho, 4.0));

            // Zetal and Etal remove the ellipsoidal terms and leave spherical coordinates.
            Zetal = Zeta - (dk * Math.Sin(2 * Zeta) * _Cosh(2 * Eta) + K * Math.Sin(4 * Zeta) * _Cosh(4 * Eta) + Kssjtabort * Math.Sin(6 * Zeta) * _Cosh(6 * Eta) + S * Math.Sin(8 * Zeta) * _Cosh(8 * Eta));
            Etal = Eta - (dk * Math.Cos(2 * Zeta) * _Sinh(2 * Eta) + K * Math.Cos(4 * Zeta) * _Sinh(4 * Eta) + Kssjtabort * Math.Cos(6 * Zeta) * _Sinh(6 * Eta) + S * Math.Cos(8 * Zeta) * _Sinh(8 * Eta));

            // Thetal is the conformal latitude and Lambda the longitude offset. Example: X = 0 and
            // Y = 1500000 give Zeta = Eta = 0, so Thetal and Lambda are 0, and the result is
            // latitude 0 at longitude about 15.80828.
            Thetal = Math.Asin(Math.Sin(Zetal) / _Cosh(Etal));
            Lambda = Math.Atan(_Sinh(Etal) / Math.Cos(Zetal));

            Longitude = 180 / PI * (dCentralMeridian + Lambda);

            // The latitude is recovered from the conformal latitude with the series D, R, s and t
            // in powers of e².
            Latitude = 180 / PI * (Thetal + Math.Sin(Thetal) * Math.Cos(Thetal)
                * (D + R * Math.Pow(Math.Sin(Thetal), 2.0)
                + s * Math.Pow(Math.Sin(Thetal), 4.0)
                + t * Math.Pow(Math.Sin(Thetal), 6.0)));
        }
        /// <summary>
        /// Runs the inverse chain from a grid northing X and easting Y: grid to geodetic on the
        /// first ellipsoid, geodetic to geocentric at zero height, datum shift, then geocentric to
        /// geodetic on the second ellipsoid. Latitude and Longitude hold the first-datum values
        /// until the last step overwrites them.
        /// </summary>
        private bool _Transform_SwedishGridRT90_To_LatLongSWEREF99(double X, double Y, ref double Latitude, ref double Longitude)
        {
            double a, e;
            double X2 = 0, Y2 = 0, Z2 = 0;
            double X3 = 0, Y3 = 0, Z3 = 0;
            double h_RT90 = 0;
            try
            {
                //'From_RT90
                a = 6377397.155;
                e = 0.003342773182174806;

                //''Convert Swedish-grid [RT90] coordinates to latitude and longitude
                _Transformation_SwedishGridRT90_To_LatLong(a, e, X, Y, ref Latitude, ref Longitude);

                //''Transformation from LatLong to Cartesian
                double EllipsoidHeight = 0;
                // The height is zero because a grid coordinate carries none.
                _Transformation_From_LatLong_To_Cartesian(a, e, Latitude, Longitude, EllipsoidHeight, ref X2, ref Y2, ref Z2);


                //'Transformation from RT90 to SWEREF99
                _Transformation_RT90_To_SWEREF99(X2, Y2, Z2, ref X3, ref Y3, ref Z3);

                //'To_SWEREF99
                a = 6378137;
                e = 0.003352810681182319;

                //''Transformation from Cartesian to LatLong
                _Transformation_From_Cartesian_To_LatLong(a, e, X3, Y3, Z3, ref Latitude, ref Longitude, ref h_RT90);

                return true;
            }
            catch
            {
                return false;
            }
        }
        /// <summary>
        /// Datum shift applied before moving to the second ellipsoid: three translations plus three
        /// small rotations. The scale term is zero, so (1 + dScaleFactor) multiplies by one. Its
        /// parameters are nearly the negatives of those in _Transformation_SWEREF99_To_RT90, which
        /// makes the two shifts roughly inverse to each other.
        /// </summary>
        private void _Transformation_RT90_To_SWEREF99(double X1, double Y1, double Z1, ref double X2, ref double Y2, ref double Z2)
        {
            double PI = 3.14159265358979;
            double dTX, dTY, dTZ;
            double dGamma, dOmega, dPhi;
            double dScaleFactor;
            dTX = 414.1055246174;
            dTY = 41.3265500042;
            dTZ = 603.0582474221;
            dOmega = 1.7102326754 * PI / (3600 * 360);
            dPhi = -4.282634811 * PI / (3600 * 360);
            dGamma = 14.0454596572 * PI / (3600 * 360);
            dScaleFactor = 0;

            // These three lines apply one rotation matrix, so they must be kept in step if a
            // parameter changes.
            X2 = dTX + (1 + dScaleFactor) * (Math.Cos(dPhi) * Math.Cos(dGamma) * X1 + (Math.Cos(dOmega) * Math.Sin(dGamma) + Math.Sin(dOmega) * Math.Sin(dPhi) * Math.Cos(dGamma)) * Y1
                + (-Math.Cos(dOmega) * Math.Sin(dPhi) * Math.Cos(dGamma) + Math.Sin(dOmega) * Math.Sin(dGamma)) * Z1);
            Y2 = dTY + (1 + dScaleFactor) * (-Math.Cos(dPhi) * Math.Sin(dGamma) * X1 + (Math.Cos(dOmega) * Math.Cos(dGamma) - Math.Sin(dOmega) * Math.Sin(dPhi) * Math.Sin(dGamma)) * Y1
                + (Math.Cos(dOmega) * Math.Sin(dPhi) * Math.Sin(dGamma) + Math.Sin(dOmega) * Math.Cos(dGamma)) * Z1);
            Z2 = dTZ + (1 + dScaleFactor) * (Math.Sin(dPhi) * X1 + -Math.Sin(dOmega) * Math.Cos(dPhi) * Y1 + Math.Cos(dOmega) * Math.Cos(dPhi) * Z1);

        }
        /// <summary>
        /// Prepends zeros so the decimal point sits at index 5, giving three degree digits and two
        /// minute digits. Example: "1234.56" has its point at 4, so one zero is added to make
        /// "01234.56". A point at 5 or later adds nothing. With no point, IndexOf returns -1 and
        /// six zeros are added.
        /// </summary>
        string _padLongitude(string sValue)
        {
            string s;
            int Length, I;

            Length = sValue.IndexOf(".");

            s = sValue;
            if (Length < 5)
            {
                for (I = 1; I <= (5 - Length); I++)
                    s = "0" + s;
            }
            return s;
        }
        private double _ConvertNemaLongToDecimal(string sNEMA_Long)
        {
            double _ConvertNemaLongToDecimal = 0.0;
            double Degrees, Minutes, Seconds;

            Degrees = Convert.ToDouble(sNEMA_Long.Substring(0, 3));
            Minutes = Convert.ToDouble(sNEMA_Long.Substring(3, 2));
            Seconds = Convert.ToDouble(sNEMA_Long.Substring(6, sNEMA_Long.Length - 6)) / 100;
            _ConvertNemaLongToDecimal = Degrees + (Minutes) / 60 + ((Seconds * 60) / 100 / 3600);
            return _ConvertNemaLongToDecimal;
        }
        /// <summary>
        /// This parser uses the same layout as the longitude parser but with two degree characters,
        /// so the fraction starts at index 6. Any failure goes on to the caller.
        /// </summary>
        private double _ConvertNemaLatToDecimal(string sNEMA_Lat)
        {
            double _ConvertNemaLatToDecimal = 0.0;
            double Degrees, Minutes, Seconds;

            // Characters 0 to 1 are degrees and 2 to 3 are minutes. The fraction is read from
            // index 5, which skips the point at index 4. Example: "5730.12" gives 57, 30 and "12".
            Degrees = Convert.ToDouble(sNEMA_Lat.Substring(0, 2));
            Minutes = Convert.ToDouble(sNEMA_Lat.Substring(2, 2));
            Seconds = Convert.ToDouble(sNEMA_Lat.Substring(5, sNEMA_Lat.Length - 5)) / 100;
            _ConvertNemaLatToDecimal = Degrees + (Minutes) / 60 + ((Seconds * 60) / 100 / (3600));
            return _ConvertNemaLatToDecimal;
        }
        /// <summary>
        /// Geodetic to earth-centred coordinates. N is the prime vertical radius of curvature, and
        /// Z uses N(1 - e²) because the polar axis is shorter. Example: latitude 0, longitude 0 and
        /// height 0 give N = a, X = a, Y = 0 and Z = 0.
        /// </summary>
        private bool _Transformation_From_LatLong_To_Cartesian(double a, double f, double Latitud, double Longitud, double Height, ref double X, ref double Y, ref double Z)
        {
            try
            {
                double PI = 3.14159265358979;
                double dLatitud, dLongitud;
                double rho, N;

                dLatitud = Latitud * PI / 180;
                dLongitud = Longitud * PI / 180;
                rho = f * (2.0 - f);
                N = a / Math.Sqrt(1.0 - rho * Math.Sin(dLatitud) * Math.Sin(dLatitud));

                X = (N + Height) * Math.Cos(dLatitud) * Math.Cos(dLongitud);
                Y = (N + Height) * Math.Cos(dLatitud) * Math.Sin(dLongitud);
                Z = (N * (1.0 - rho) + Height) * Math.Sin(dLatitud);
                return true;
            }
            catch
            {
                return false;
            }
        }
        /// <summary>
        /// Datum shift in the forward direction, using the same matrix layout as the shift above
        /// and zero scale.
        /// </summary>
        private bool _Transformation_SWEREF99_To_RT90(double X1, double Y1, double Z1, ref double X2, ref double Y2, ref double Z2)
        {
            try
            {
                double PI = 3.14159265358979;
                double dTX, dTY, dTZ;
                double dGamma, dOmega, dPhi;
                double dScaleFactor;
                dTX = -414.0978567149;
                dTY = -41.3381489658;
                dTZ = -603.0627177516;
                dOmega = -1.7100868628 * PI / (3600 * 360);
                dPhi = 4.282693037 * PI / (3600 * 360);
                dGamma = -14.0454419032 * PI / (3600 * 360);
                dScaleFactor = 0;

                X2 = dTX + (1 + dScaleFactor) * (Math.Cos(dPhi) * Math.Cos(dGamma) * X1 + (Math.Cos(dOmega) * Math.Sin(dGamma) + Math.Sin(dOmega) * Math.Sin(dPhi) * Math.Cos(dGamma)) * Y1
                    + (-Math.Cos(dOmega) * Math.Sin(dPhi) * Math.Cos(dGamma) + Math.Sin(dOmega) * Math.Sin(dGamma)) * Z1);
                Y2 = dTY + (1 + dScaleFactor) * (-Math.Cos(dPhi) * Math.Sin(dGamma) * X1 + (Math.Cos(dOmega) * Math.Cos(dGamma) - Math.Sin(dOmega) * Math.Sin(dPhi) * Math.Sin(dGamma)) * Y1
                    + (Math.Cos(dOmega) * Math.Sin(dPhi) * Math.Sin(dGamma) + Math.Sin(dOmega) * Math.Cos(dGamma)) * Z1);
                Z2 = dTZ + (1 + dScaleFactor) * (Math.Sin(dPhi) * X1 + -Math.Sin(dOmega) * Math.Cos(dPhi) * Y1 + Math.Cos(dOmega) * Math.Cos(dPhi) * Z1);
                return true;
            }
            catch
            {
                return false;
            }
        }
        /// <summary>
        /// Converts geocentric to geodetic coordinates in one pass without iteration. N here is the
        /// distance from the polar axis and Theta is an auxiliary angle. P is reused, first as a
        /// ratio and then as the denominator of the latitude tangent, so the order of its two
        /// assignments matters.
        /// </summary>
        private bool _Transformation_From_Cartesian_To_LatLong(double a, double f, double X, double Y, double Z, ref double Latitude, ref double Longitude, ref double Height)
        {
            try
            {
                double PI = 3.14159265358979;
                double k, rho, N, P, Theta, Radius;

                double dLatitud;

                rho = f * (2 - f);

                N = Math.Sqrt(Math.Pow(X, 2) + Math.Pow(Y, 2));
                P = Z / (N * Math.Sqrt(1.0 - rho));

                Theta = Math.Atan(P);

                // Longitude comes from Y/X alone. X = 0 gives an infinite ratio and X = Y = 0
                // gives NaN, and neither case throws.
                Longitude = 180 / PI * (Math.Atan(Y / X));
                k = Z + a * rho / Math.Sqrt(1.0 - rho) * Math.Pow(Math.Sin(Theta), 3.0);
                P = N - a * rho * Math.Pow(Math.Cos(Theta), 3.0);
                dLatitud = Math.Atan(k / P);
                Latitude = 180 / PI * Math.Atan(k / P);

                Radius = a / Math.Sqrt(1.0 - rho * Math.Pow(Math.Sin(dLatitud), 2.0));
                // Example: X = a and Y = Z = 0 give N = a, P = 0, Theta = 0, latitude 0, Radius =
                // a and Height = 0, which reverses the example of the forward conversion.
                Height = N / Math.Cos(dLatitud) - Radius;

                return true;
            }
            catch
            {
                return false;
            }
        }
        /// <summary>
        /// Forward projection onto the grid with central meridian 15°48'29.8", a false easting of
        /// 1500000 and a scale of 1. Apart from these constants and the try block it repeats
        /// Transformation_LatLong_To_SWEREF99TM, so a change to the series belongs in both.
        /// </summary>
        private bool _Transformation_LatLong_To_SwedishGrid(double a, double f, double Latitude, double Longitude, ref double X, ref double Y)
        {
            try
            {
                double PI = 3.14159265358979;
                double rho;
                double M;
                double d, d2, d3, d4;
                double dLat, dLong;
                double ad1, bd1, cd1, dd1;
                double ad2, bd2, cd2, dd2;
                //Constants to be used
                double dCentralMeridian = (15.0 + (48.0 / 60.0) + (29.8 / 3600.0)) * PI / 180;
                double dFalseEasting = 1500000;
                double dFalseNorthing = 0;

                double dScaleMultip = 1;

                double N2 = f / (2.0 - f);
                double D = (a / (1.0 + N2)) * (1.0 + 0.25 * Math.Pow(N2, 2.0) + 0.015625 * Math.Pow(N2, 4.0));

                rho = (f * (2.0 - f));

                dLat = Latitude * PI / 180;
                dLong = Longitude * PI / 180;

                d = rho;
                d2 = (rho * (5.0 * rho - Math.Pow(rho, 2.0))) / 6.0;
                d3 = (rho * (104.0 * Math.Pow(rho, 2.0) - 45.0 * Math.Pow(rho, 3.0))) / 120.0;
                d4 = (rho * (1237.0 * Math.Pow(rho, 3.0))) / 5040.0;

                M = dLat - Math.Sin(dLat) * Math.Cos(dLat) * (d + d2 * Math.Pow(Math.Sin(dLat), 2.0) + d3 * Math.Pow(Math.Sin(dLat), 4.0) + d4 * Math.Pow(Math.Sin(dLat), 6.0));

                ad1 = dLong - dCentralMeridian;
                bd1 = Math.Atan((Math.Tan(M)) / (Math.Cos(ad1)));
                cd1 = Math.Cos(M) * (Math.Sin(ad1));
                dd1 = Math.Log((1.0 + cd1) / (1.0 - cd1)) / 2.0;

                ad2 = (0.5 * N2) - ((2.0 / 3.0) * Math.Pow(N2, 2.0)) + ((5.0 / 16.0) * Math.Pow(N2, 3.0)) + ((41.0 / 180) * Math.Pow(N2, 4.0));
                bd2 = (13.0 / 48.0) * Math.Pow(N2, 1.0) * Math.Pow(N2, 1.0) - (3.0 / 5.0) * Math.Pow(N2, 1.0) * Math.Pow(N2, 2.0) + (557.0 / 1440.0) * Math.Pow(N2, 1.0) * Math.Pow(N2, 3.0);
                cd2 = (61.0 / 240.0) * Math.Pow(N2, 3.0) - (103.0 / 140.0) * Math.Pow(N2, 3.0) * Math.Pow(N2, 1.0);
                dd2 = (49561.0 / 161280.0) * Math.Pow(N2, 4.0);

                // Example: a longitude of about 15.80828 degrees lies on the central meridian, so
                // Y comes out as 1500000.
                X = dFalseNorthing + dScaleMultip * D * (bd1 + ad2 * Math.Sin(2.0 * bd1) * _Cosh(2.0 * dd1) + bd2 * Math.Sin(4.0 * bd1) * _Cosh(4.0 * dd1) + cd2 * Math.Sin(6.0 * bd1) * _Cosh(6.0 * dd1) + dd2 * Math.Sin(8.0 * bd1) * _Cosh(8.0 * dd1));
                Y = dFalseEasting + dScaleMultip * D * (dd1 + ad2 * Math.Cos(2.0 * bd1) * _Sinh(2.0 * dd1) + bd2 * Math.Cos(4.0 * bd1) * _Sinh(4.0 * dd1) + cd2 * Math.Cos(6.0 * bd1) * _Sinh(6.0 * dd1) + dd2 * Math.Cos(8.0 * bd1) * _Sinh(8.0 * dd1));
                return true;
            }
            catch { return false; }
        }
        /// <summary>
        /// _Cosh and _Sinh build the hyperbolic functions from Math.Exp. An argument larger than
        /// about 709 in size overflows to infinity rather than throwing.
        /// </summary>
        private double _Cosh(double X)
        {
            return (Math.Exp(X) + Math.Exp(-X)) / 2;
        }
        private double _Sinh(double X)
        {
            return (Math.Exp(X) - Math.Exp(-X)) / 2;
        }
        /// <summary>
        /// Computes the arcsine through the arctangent, since x/sqrt(1 - x²) is the tangent of the
        /// angle whose sine is x. Example: 0.5 gives 0.5/sqrt(0.75) ≈ 0.57735, whose arctangent is
        /// about 0.5236, or π/6. Outside -1 to 1 the square root gives NaN.
        /// </summary>
        private double _Arcsin(double X)
        {
            return Math.Atan(X / Math.Sqrt(-X * X + 1));
        }
    }
}
