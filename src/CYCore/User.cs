/*
 * Holds one user's registration state and trial clock, keeping both in m.Settings. The constructor
 * clamps the order and license numbers, then runs checkLicense, which derives a code from the name
 * and order number and, on a match, writes all three values to settings. Otherwise the name
 * becomes the trial marker text that isLicensed tests for. The trial start comes from getDate,
 * which reads settings stored shifted by DATE_OFFSET, and is written back for unlicensed users.
 */
using System;
using Util;

namespace CYCore {

    public class User {

        /// <summary>
        /// Coefficients for generateCode: element 0 multiplies the name sum plus the order number,
        /// and elements 1 to 3 are subtracted from the product.
        /// </summary>
        private static int[] OFFSET = new int[] {0, 0, 0, 0};
        
        /// <summary>
        /// Order numbers that checkLicense rejects even when the generated code matches.
        /// </summary>
        private static int[] BLOCKED_ORDER_NUMS = new int[] {232101};
        
        private const int LOWER_ORDER_NUMBER = 100000;
        private const int UPPER_ORDER_NUMBER = 900000;
        
        /// <summary>
        /// Added to each date part by saveDate and subtracted by getDate, so settings hold shifted
        /// values: month 3 is stored as 177.
        /// </summary>
        private const int DATE_OFFSET = 174;
        private const int TRIAL_PERIOD = 30;
        private const int MIN_NAME_LENGTH = 5;
        
        private CleanManager m;
        private string name;
        private int order_number;
        private long license_number;
        private DateTime startDate;
        
        /// <summary>
        /// checkLicense gets the raw arguments, not the clamped fields; on a match it overwrites
        /// the fields itself. startDate is read before saveDate, so a start date already in
        /// settings is kept and written back unchanged.
        /// </summary>
        public User(CleanManager m, string name, int order_number, long license_number) {
            this.m = m;
            this.order_number = (order_number > LOWER_ORDER_NUMBER && order_number < UPPER_ORDER_NUMBER ? order_number : -1);
            this.license_number = (license_number > 0 ? license_number : -1);
            this.name = (checkLicense(name, order_number, license_number) ? name : "CyberClean (30-Day Trial Version)");
            this.startDate = getDate();
            if (!isLicensed()) saveDate();
        }
        
        public int TrialPeriod { get { return TRIAL_PERIOD; } }
        public string Name { get { return name; } }
        public int OrderNumber { get { return order_number; } }
        
        /// <summary>
        /// An order number stored as -1 by the constructor fails the positive test here even if the
        /// name is not the trial text.
        /// </summary>
        public bool isLicensed() {
            return !name.Equals("CyberClean (30-Day Trial Version)") && order_number > 0;
        }
        
        public bool isBeyondTrialPeriod() {
            if (getDaysOver() > 0) return true;
            return false;
        }
        
        /// <summary>
        /// The start day counts as day 1: a start 30 days ago gives 31, getDaysOver gives 1, and
        /// isBeyondTrialPeriod becomes true.
        /// </summary>
        public int getDaysUsed() {
            return DateTime.Now.Subtract(startDate).Days + 1;
        }
        
        public int getDaysOver() {
            return (getDaysUsed() - TRIAL_PERIOD);
        }
        
        /// <summary>
        /// Rejects a null name, a name under 5 characters, a non-positive license, an order number
        /// outside the bounds (the bounds themselves pass) or a blocked one, all without touching
        /// any field.
        /// </summary>
        public bool checkLicense(string name, int order_number, long license_number) {
            if (name == null || name.Length < MIN_NAME_LENGTH || 
                        license_number <= 0 ||
                        order_number < LOWER_ORDER_NUMBER || 
                        order_number > UPPER_ORDER_NUMBER || 
                        isBlockedOrderNumber(order_number)) {
                return false;
            }
            long match = generateCode(name, order_number);
            if (match == license_number) {
                this.name = name; this.order_number = order_number; this.license_number = license_number;
                saveLicenseData();
                return true;
            }
            return false;
        }

        private void saveDate() {
            m.Settings.startDateMonth = startDate.Month + DATE_OFFSET;
            m.Settings.startDateDay = startDate.Day + DATE_OFFSET;
            m.Settings.startDateYear = startDate.Year + DATE_OFFSET;
        }
        
        private void saveLicenseData() {
            m.Settings.userName = name;
            m.Settings.orderNumber = order_number;
            m.Settings.licenseNumber = license_number;
        }
        
        /// <summary>
        /// The name sum and the order number are int, so the arithmetic runs and wraps in int
        /// before the result widens to long.
        /// </summary>
        private long generateCode(string name, int order_number) {
            return ((StringUtil.convertStringToInt(name) + order_number) * OFFSET[0] - OFFSET[1] - OFFSET[2] - OFFSET[3]);
        }
        
        /// <summary>
        /// The first try returns now when the settings cannot be read at all.
        /// </summary>
        private DateTime getDate() {
            int month = 0;
            int day = 0;
            int year = 0;
            try {
                month = m.Settings.startDateMonth - DATE_OFFSET;
                day = m.Settings.startDateDay - DATE_OFFSET;
                year = m.Settings.startDateYear - DATE_OFFSET;
            }
            catch {
                return DateTime.Now;
            }
            try {
                // All three parts equal -174 only when every stored value is 0, which is treated
                // as no start date saved, so the trial starts now.
                if (month == -174 && day == -174 && year == -174)
                    return DateTime.Now;
                // An impossible combination such as a stored month of 174 (giving month 0) throws,
                // and the start is put 30 days back, so getDaysUsed gives 31 and the trial is
                // already over.
                return new DateTime(year, month, day);
            } catch {
                return DateTime.Now.Subtract(TimeSpan.FromDays(30));
            }
        }
        
        /// <summary>
        /// Linear scan; returns true on the first equal entry.
        /// </summary>
        private bool isBlockedOrderNumber(int order_number) {
            for (int i = 0; i < BLOCKED_ORDER_NUMS.Length; i++) {
                if (order_number == BLOCKED_ORDER_NUMS[i])
                    return true;
            }
            return false;
        }
    }
}
