// Stand-in for the PhotometryExport library: reads a photometry in the EULUMDAT format and
// writes it again as EULUMDAT or as IES LM-63-2002, optionally turned by 90 degrees.
using System;
using System.Globalization;
using System.Linq;
using System.Text;

namespace PhotometryExport
{
    internal class Eulumdat
    {
        private readonly string[] _lines;
        private readonly int _dataStart;
        private readonly double[][] _storedPlanes;

        public Eulumdat(string text)
        {
            _lines = text.Replace("\r", string.Empty).Split('\n');
            Symmetry = ReadInt(2);
            PlaneCount = ReadInt(3);
            PlaneStep = Read(4);
            GammaCount = ReadInt(5);
            LampSetCount = ReadInt(25);
            _dataStart = 26 + 6 * LampSetCount + 10;
            GammaAngles = Enumerable.Range(_dataStart + PlaneCount, GammaCount).Select(Read).ToArray();
            int storedCount = Symmetry == 1 ? 1 : Symmetry == 0 ? PlaneCount : Symmetry == 4 ? PlaneCount / 4 + 1 : PlaneCount / 2 + 1;
            int valuesStart = _dataStart + PlaneCount + GammaCount;
            _storedPlanes = Enumerable.Range(0, storedCount)
                .Select(p => Enumerable.Range(valuesStart + p * GammaCount, GammaCount).Select(Read).ToArray()).ToArray();
        }

        public int Symmetry { get; private set; }
        public int PlaneCount { get; private set; }
        public double PlaneStep { get; private set; }
        public int GammaCount { get; private set; }
        public int LampSetCount { get; private set; }
        public double[] GammaAngles { get; private set; }
        public string LuminaireName { get { return _lines[8].Trim(); } }
        public string LuminaireNumber { get { return _lines[9].Trim(); } }

        /// <summary>Luminous intensities in cd/klm of the plane nearest to the C angle, for every gamma angle.</summary>
        public double[] GetPlane(double cAngle)
        {
            if (Symmetry == 1)
                return _storedPlanes[0];
            double c = ((cAngle % 360) + 360) % 360;
            switch (Symmetry)
            {
                case 2:
                    c = c <= 180 ? c : 360 - c;
                    break;
                case 3:
                    c = (((c <= 90 || c >= 270 ? c : 180 - c) - 270) % 360 + 360) % 360;
                    break;
                case 4:
                    c = c % 180 <= 90 ? c % 180 : 180 - c % 180;
                    break;
            }
            return _storedPlanes[(int)Math.Round(c / PlaneStep) % _storedPlanes.Length];
        }

        /// <summary>All planes as EULUMDAT; a photometry that is not rotationally symmetric is written without symmetry.</summary>
        public string ToLdt(bool rotateBy90)
        {
            // turned by 90 degrees, length and width change places and C0 takes the height of C270
            var turnedLines = new[] { 13, 12, 14, 16, 15, 20, 17, 18, 19 };
            var text = new StringBuilder();
            for (int i = 0; i < _dataStart; i++)
                text.AppendLine(i == 2 ? (Symmetry == 1 ? "1" : "0") : _lines[rotateBy90 && i >= 12 && i <= 20 ? turnedLines[i - 12] : i].TrimEnd());
            foreach (var c in Enumerable.Range(0, PlaneCount).Select(i => i * PlaneStep))
                text.AppendLine(Format(c));
            foreach (var g in GammaAngles)
                text.AppendLine(Format(g));
            foreach (var plane in OutputPlanes(rotateBy90))
                foreach (var value in plane)
                    text.AppendLine(Format(value));
            return text.ToString();
        }

        /// <summary>The photometry as IES LM-63-2002, type C; the candela values are those in cd/klm with the multiplier lamp flux / 1000.</summary>
        public string ToIes(string manufacturer, bool rotateBy90)
        {
            int lampCount = ReadInt(26);
            double flux = Read(28);
            var planes = OutputPlanes(rotateBy90).ToList();
            var hAngles = PlaneAngles().ToList();
            if (Symmetry != 1)
            {
                planes.Add(planes[0]);
                hAngles.Add(360);
            }
            var text = new StringBuilder();
            text.AppendLine("IESNA:LM-63-2002");
            text.AppendLine("[TEST] " + _lines[7].Trim());
            text.AppendLine("[MANUFAC] " + manufacturer);
            text.AppendLine("[LUMCAT] " + LuminaireNumber);
            text.AppendLine("[LUMINAIRE] " + LuminaireName);
            text.AppendLine("[LAMP] " + _lines[27].Trim());
            text.AppendLine("TILT=NONE");
            text.AppendLine(string.Join(" ", lampCount, Format(flux / lampCount), Format(flux / 1000), GammaCount, hAngles.Count, 1, 2,
                Format(Read(rotateBy90 ? 12 : 13) / 1000), Format(Read(rotateBy90 ? 13 : 12) / 1000), Format(Read(14) / 1000)));
            text.AppendLine("1 1 " + Format(Read(31)));
            text.AppendLine(string.Join(" ", GammaAngles.Select(Format)));
            text.AppendLine(string.Join(" ", hAngles.Select(Format)));
            foreach (var plane in planes)
                text.AppendLine(string.Join(" ", plane.Select(Format)));
            return text.ToString();
        }

        private double[] PlaneAngles()
        {
            return Symmetry == 1 ? new[] { 0.0 } : Enumerable.Range(0, PlaneCount).Select(i => i * PlaneStep).ToArray();
        }

        private double[][] OutputPlanes(bool rotateBy90)
        {
            return PlaneAngles().Select(c => GetPlane(rotateBy90 ? c - 90 : c)).ToArray();
        }

        private int ReadInt(int line)
        {
            return (int)Read(line);
        }

        private double Read(int line)
        {
            return double.Parse(_lines[line].Trim().Replace(',', '.'), CultureInfo.InvariantCulture);
        }

        private static string Format(double value)
        {
            return value.ToString("0.###", CultureInfo.InvariantCulture);
        }
    }
}
