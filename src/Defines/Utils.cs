using System;
using System.Globalization;
using UnityEngine;

namespace Defines
{
    public static class Utils
    {
        // Unit suffixes for 1000^1, 1000^2, ... ; after "T" come two-letter units "aa", "ab", ... "zz".
        private static readonly string[] BASE_UNITS = { "K", "M", "B", "T" };

        private static string UnitName(int _step)
        {
            if (_step <= BASE_UNITS.Length)
            {
                return BASE_UNITS[_step - 1];
            }
            int idx = _step - BASE_UNITS.Length - 1;
            return string.Concat((char)('a' + (idx / 26) % 26), (char)('a' + idx % 26));
        }

        private static int UnitStep(string _unit)
        {
            for (int i = 0; i < BASE_UNITS.Length; ++i)
            {
                if (BASE_UNITS[i] == _unit)
                {
                    return i + 1;
                }
            }
            if (_unit.Length == 2 && _unit[0] >= 'a' && _unit[0] <= 'z' && _unit[1] >= 'a' && _unit[1] <= 'z')
            {
                return BASE_UNITS.Length + 1 + (_unit[0] - 'a') * 26 + (_unit[1] - 'a');
            }
            return -1;
        }

        // Number text for a value; the unit suffix (empty below 1000) goes to _unit.
        // e.g. 999 -> "999" "", 1500 -> "1.5" "K", 1234567 -> "1.23" "M".
        public static string TranslateGoldWrite(double _gold, ref string _unit)
        {
            _unit = string.Empty;
            if (double.IsNaN(_gold) || double.IsInfinity(_gold))
            {
                return "0";
            }
            if (Math.Abs(_gold) < 1000.0)
            {
                return Math.Floor(_gold).ToString("0", CultureInfo.InvariantCulture);
            }

            double value = Math.Abs(_gold);
            int step = 0;
            while (value >= 1000.0)
            {
                value /= 1000.0;
                ++step;
            }
            // Up to two decimals, cut (not rounded) so 999.999K never shows as "1000K".
            value = Math.Floor(value * 100.0 + 1e-6) / 100.0;
            string text = value.ToString("0.##", CultureInfo.InvariantCulture);
            if (_gold < 0)
            {
                text = "-" + text;
            }
            _unit = UnitName(step);
            return text;
        }

        // The value of a text written by TranslateGoldWrite ("1.5K" -> 1500); 0 when it can't be read.
        public static double StringConvertInt(string _text)
        {
            if (string.IsNullOrEmpty(_text))
            {
                return 0;
            }
            string text = _text.Trim();
            int split = text.Length;
            while (split > 0 && char.IsLetter(text[split - 1]))
            {
                --split;
            }
            string unit = text.Substring(split);
            double value;
            if (!double.TryParse(text.Substring(0, split), NumberStyles.Float, CultureInfo.InvariantCulture, out value))
            {
                return 0;
            }
            if (unit.Length == 0)
            {
                return value;
            }
            int step = UnitStep(unit);
            if (step < 0)
            {
                return 0;
            }
            return value * Math.Pow(1000.0, step);
        }

        // Screen pixels (an offset from the screen centre, or a drag delta) to world units of the
        // orthographic main camera.
        public static void LocalPositionToScreenPosition(ref Vector3 _pos)
        {
            Camera cam = Camera.main;
            if (cam == null || Screen.height == 0)
            {
                return;
            }
            float ratio = cam.orthographicSize * 2f / Screen.height;
            _pos.x *= ratio;
            _pos.y *= ratio;
        }

        public static void GameObjectVisible(GameObject _obj, bool _visible)
        {
            if (_obj.activeSelf != _visible)
            {
                _obj.SetActive(_visible);
            }
        }
    }
}
