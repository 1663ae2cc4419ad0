/*
 * Computes worked time from start and end stamps, keeps settings and licence state in the
 * registry, and hands mail off to helper programs, sharing all of its state through static fields
 * of CaptureForm. keika_jikan parses the two stamps, clamps and rounds them, and passes them to
 * kinmu_keisan, which splits the span across days and uses jikan_keisan to take out the break.
 * kaisi_shori loads settings and must run before the others rely on user_name, unique_id or the
 * licence fields. Licence values reach the registry only in the form written by encode, and decode
 * reads them back.
 */
using System;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using System.Text;
using DirectX.Capture;
using System.Text.RegularExpressions;

namespace timecard
{
  public class TimeCardService
  {
        /// <summary>
        /// Reports whether the machine currently has an Internet connection; the flags output is
        /// never read.
        /// </summary>
        [DllImport("wininet.dll")]
        private static extern bool InternetGetConnectedState(
            out int lpdwFlags,//状態フラグの取得先
            int dwReserved    //予約
            );
    	public TimeCardService()
      {
      }
		/// <summary>
		/// Builds the mail text from the registry template maillayout1, with placeholders replaced
		/// by the user name and the parts of CaptureForm.nitiji.
		/// </summary>
		public string mail_data_read()
		{
			// If the registry read fails, this empty string is returned unchanged.
			string wk_msg = "";
				get_registory(CaptureForm.reg_name, "maillayout1", ref wk_msg);
			// Commas are turned into full-width commas before the substitutions, so commas inside
			// a substituted user name are kept as they are.
			wk_msg = wk_msg.Replace(",","，");
			wk_msg = wk_msg.Replace("@u", CaptureForm.user_name);
			// Numbers are inserted without zero padding, so the template "@h:@m" at 9:05 gives
			// "9:5"; the replacements are case-sensitive, so "@M" (month) and "@m" (minute) never
			// clash.
			wk_msg = wk_msg.Replace("@Y", CaptureForm.nitiji.Year.ToString());
			wk_msg = wk_msg.Replace("@M", CaptureForm.nitiji.Month.ToString());
			wk_msg = wk_msg.Replace("@D", CaptureForm.nitiji.Day.ToString());
			wk_msg = wk_msg.Replace("@h", CaptureForm.nitiji.Hour.ToString());
			wk_msg = wk_msg.Replace("@m", CaptureForm.nitiji.Minute.ToString());
			wk_msg = wk_msg.Replace("@s", CaptureForm.nitiji.Second.ToString());
			return wk_msg;
		}

    /// <summary>
    /// Returns 0 on success and writes the worked time to wk_keika_jikan as "HH:mm", or "0" when
    /// under one second. Returns 5 if either stamp fails to parse, 1 or 3 if the start or end is
    /// not exactly "date time" split by one space, and 2 or 4 if one of those two parts is invalid.
    /// </summary>
    public int keika_jikan(string mae_jikan, string ato_jikan, ref string wk_keika_jikan)
    {
			wk_keika_jikan = "";
			if(isdate(mae_jikan) && isdate(ato_jikan)){
				string [] wkdata = mae_jikan.Split(new char[]{' '});
				int wk_ret;
				int wk_days;
				int wk_jikan;
				int wk_min;
				int wk_jikan_s;
				int mae_jikan_s;
				DateTime mae_date;
				DateTime ato_date;

				DateTime mae_date2;
				DateTime ato_date2;
				int wk_data_num = wkdata.Length;
				if(wk_data_num != 2){
					return 1;
				}
				// The time part is parsed behind a fixed date prefix, so only its time of day is
				// used; the day difference comes from the date parts alone.
				if(!isdate(wkdata[0]) || !isdate("2000/01/01 " + wkdata[1])){
					return 2;
				}
				mae_date  = DateTime.Parse(wkdata[0]);
				mae_date2 = DateTime.Parse("2000/01/01 " + wkdata[1]);
				mae_jikan_s = mae_date2.Hour * 60 * 60 +  mae_date2.Minute * 60 +  mae_date2.Second;
				wk_jikan_s = CaptureForm.kaisi_jikan.Hour * 60 * 60 +  CaptureForm.kaisi_jikan.Minute * 60 +  CaptureForm.kaisi_jikan.Second;
				// 始業時刻より早い場合は、始業時刻で計算する
				if(CaptureForm.kaisi_jikan_sw == "1" && wk_jikan_s > mae_jikan_s){
					// When the switch is on, a start before the opening time is moved to the
					// opening time, and no unit rounding is applied in that case.
					mae_date2 = CaptureForm.kaisi_jikan;
				}else{
				// 単位
					if(CaptureForm.tanni_sw == "1"){
						// The start is rounded up to a multiple of tanni seconds counted from
						// DayStartTime. With tanni 900, a start 100 s after DayStartTime becomes
						// (0+1)*900 = 900.
						wk_ret = secondsafter(CaptureForm.DayStartTime, mae_date2);
						if(wk_ret % CaptureForm.tanni > 0){
							wk_ret = (wk_ret / CaptureForm.tanni + 1) * CaptureForm.tanni;

						}else{
							wk_ret = wk_ret / CaptureForm.tanni * CaptureForm.tanni;
						}
						mae_date2 = relativetime(CaptureForm.DayStartTime, wk_ret);
					}
				}
				wkdata = ato_jikan.Split(new char[]{' '});
				wk_data_num = wkdata.Length;
				if(wk_data_num != 2){
					return 3;
				}
				if(!isdate(wkdata[0]) || !isdate("2000/01/01 " + wkdata[1])){
					return 4;
				}
				ato_date  = DateTime.Parse(wkdata[0]);
				ato_date2 = DateTime.Parse("2000/01/01 " + wkdata[1]);
				// 終業時刻より遅い場合は、終業時刻で計算する
				if(CaptureForm.owari_jikan_sw == "1" && CaptureForm.owari_jikan_s < secondsafter(CaptureForm.DayStartTime, ato_date2)){
					// An end later than the closing time is cut back to the closing time;
					// otherwise the end is rounded down, so 1000 s becomes 1000/900*900 = 900.
					ato_date2 = CaptureForm.owari_jikan;
				}else{
				// 単位
					if(CaptureForm.tanni_sw == "1"){
						ato_date2 = relativetime(CaptureForm.DayStartTime, secondsafter(CaptureForm.DayStartTime, ato_date2)/CaptureForm.tanni * CaptureForm.tanni);
					}
				}
				// TimeSpan.Days drops the fraction, so this is the count of whole calendar days
				// between the two date parts.
				wk_days = daysafter(mae_date, ato_date);
				wk_jikan = kinmu_keisan(wk_days, mae_date2, ato_date2);
				if(wk_jikan < 1){
					wk_keika_jikan = "0";
				}else{
					// The hours are stored in wk_jikan_s, which is reused here; 30600 s gives 8
					// hours and 510-480 = 30 minutes, so the result is "08:30".
					wk_jikan_s = wk_jikan / (60 * 60);
					wk_min   = wk_jikan / 60 - wk_jikan_s * 60;
					wk_keika_jikan = wk_jikan_s.ToString("00") + ":" + wk_min.ToString("00");
				}
				return 0;
			}else{
				return 5;
			}
	}
	/// <summary>
	/// Works out seconds worked from t1 on the first day to t2 on day d, with the break time
	/// removed. A negative d gives 0.
	/// </summary>
	public int kinmu_keisan(int d, DateTime t1, DateTime t2)
	{
		int wk_jikan;
		int wk_kyuukei_jikan;
		int wk_start = t1.Hour * 60 * 60 +  t1.Minute * 60 +  t1.Second;
		int wk_end;
		if(t2.ToLocalTime().Equals("00:00:00")){
			wk_end = CaptureForm.SecondsPerDay;
		}else{
			wk_end = t2.Hour * 60 * 60 +  t2.Minute * 60 +  t2.Second - (CaptureForm.DayStartTime.Hour * 60 * 60 +  CaptureForm.DayStartTime.Minute * 60 +  CaptureForm.DayStartTime.Second);
		}
		// On one day, the span is the time between the two seconds values. Across days, the first
		// day runs to SecondsPerDay and the last day runs from 0 to wk_end.
		if(d == 0){
			// 日またがりなし
			wk_jikan = jikan_keisan(wk_start, wk_end);
		}else if(d > 0){
			// 日またがりあり
			wk_jikan = jikan_keisan(wk_start, CaptureForm.SecondsPerDay);
			wk_jikan+= jikan_keisan(0, wk_end);

			// ２日以上のとき
			if(d > 1){
				// Each full day between the first and last adds SecondsPerDay minus the break
				// length. With the break switched off, nothing is taken out.
				if(CaptureForm.kyuukei_sw != "1"){
					// 休憩時間なしのときは引かない（jikan_keisan と同じ）
					wk_kyuukei_jikan = 0;
				}else if(CaptureForm.kyuukei_kaisi_s < CaptureForm.kyuukei_owari_s){
					wk_kyuukei_jikan = CaptureForm.kyuukei_owari_s - CaptureForm.kyuukei_kaisi_s;
				}else{
					// A break that runs past midnight has its length measured through midnight:
					// SecondsPerDay minus its start, plus its end.
					wk_kyuukei_jikan = CaptureForm.SecondsPerDay - CaptureForm.kyuukei_kaisi_s;
					wk_kyuukei_jikan+= CaptureForm.kyuukei_owari_s;
				}
				// With d = 3 and a 3600 s break, two middle days are added, each worth
				// SecondsPerDay-3600.
				wk_jikan+= (CaptureForm.SecondsPerDay - wk_kyuukei_jikan) * (d-1);
			}
		}else{
			// 今日より前のエントリは無視
			wk_jikan = 0;
		}
		return wk_jikan;
	}
	/// <summary>
	/// Returns the seconds from s1 to s2 with any overlap of the configured break taken out. Both
	/// arguments and the break bounds are seconds within a day.
	/// </summary>
	private int jikan_keisan(int s1, int s2)
	{
	int wk_jikan = 0;

	// 休憩時間ありのとき
	if(CaptureForm.kyuukei_sw == "1"){
		// 休憩時間が日をまたがらないとき（正常）
		if(CaptureForm.kyuukei_kaisi_s < CaptureForm.kyuukei_owari_s){
			// 勤務時間内に休憩あり
			if(CaptureForm.kyuukei_kaisi_s < s2 && CaptureForm.kyuukei_owari_s > s1){
				// 勤務時間内に休憩あり　１
				if(CaptureForm.kyuukei_kaisi_s > s1 && CaptureForm.kyuukei_owari_s < s2){
					// The break lies wholly inside the span: with 32400..64800 and a break of
					// 43200..46800, (43200-32400)+(64800-46800) = 28800.
					wk_jikan = CaptureForm.kyuukei_kaisi_s - s1;
					wk_jikan+= s2 - CaptureForm.kyuukei_owari_s;
				}else if(CaptureForm.kyuukei_kaisi_s > s1 && CaptureForm.kyuukei_owari_s >= s2){
					wk_jikan = CaptureForm.kyuukei_kaisi_s - s1;

				}else if(CaptureForm.kyuukei_kaisi_s <= s1 && CaptureForm.kyuukei_owari_s < s2){
					// If the break covers the whole span, none of these three branches matches and
					// the result stays 0.
					wk_jikan = s2 - CaptureForm.kyuukei_owari_s;
				}
			// 休憩なし
			}else if(s1 <= s2){
				// A span that does not meet the break counts in full, but only if it is not
				// reversed; a reversed span gives 0.
				wk_jikan = s2 - s1;
			}
			// 休憩時間が日をまたがるとき（正常でない）
		}else if( s1 < CaptureForm.kyuukei_owari_s && CaptureForm.kyuukei_kaisi_s < s2){
			// The break runs past midnight, so the work time that counts lies between its end and
			// its start on the same day.
			wk_jikan = CaptureForm.kyuukei_kaisi_s - CaptureForm.kyuukei_owari_s;
		}else if( s1 < CaptureForm.kyuukei_owari_s && CaptureForm.kyuukei_kaisi_s >= s2){
			wk_jikan = s2 - CaptureForm.kyuukei_owari_s;
		}else if( s1 >= CaptureForm.kyuukei_owari_s && CaptureForm.kyuukei_kaisi_s < s2){
			wk_jikan = CaptureForm.kyuukei_kaisi_s - s1;
		}else{
			wk_jikan = s2 - s1;
		}
		// 休憩時間なし
	}else{
		// With the break switched off the plain difference is returned, and a reversed span gives
		// a negative value.
		wk_jikan = s2 - s1;
	}
	return wk_jikan;
	}
    /// <summary>
    /// Writes atai as a single line to a new Shift_JIS text file in path_temp, overwriting any file
    /// with the same name.
    /// </summary>
    public void mail_file_sakusei(string atai)
    {
    string wk_name = "";
		// The "end" marker is written only while the last check found a connection; otherwise
		// nothing is written.
		if(atai == "end")
		{
			if(CaptureForm.setuzoku_ok == false){
				return ;
				}
			wk_name = CaptureForm.path_temp + "\\" + "end.txt";
		}else{
			// Refreshes setuzoku_ok and starts the helper processes before the file is written.
			this.internet_ok();
			// Spins until the millisecond timestamp differs from the one used last, so two quick
			// calls never share a file name.
			while(CaptureForm.jikan_name == CaptureForm.mae_jikan_name)
			{
				CaptureForm.nitiji = DateTime.Now;
				CaptureForm.jikan_name = CaptureForm.nitiji.Year.ToString() + CaptureForm.nitiji.Month.ToString("00") +
					CaptureForm.nitiji.Day.ToString("00") + CaptureForm.nitiji.Hour.ToString("00") +
					CaptureForm.nitiji.Minute.ToString("00") + CaptureForm.nitiji.Second.ToString("00") +
					CaptureForm.nitiji.Millisecond.ToString("000");
			}
			wk_name = CaptureForm.path_temp + "\\" + CaptureForm.jikan_name + ".txt";
			CaptureForm.mae_jikan_name = CaptureForm.jikan_name;
		}
		System.IO.StreamWriter sw = new System.IO.StreamWriter(
		wk_name,
		false,
		System.Text.Encoding.GetEncoding("Shift_JIS"));
		sw.WriteLine(atai);
		sw.Close();
    }
	public bool mail_address_check(string atai)
	{
			int wk_cnt;
			int wk_cnt2;

			wk_cnt = atai.IndexOf("@",0);
			wk_cnt2 = atai.LastIndexOf("@");
			if(wk_cnt == wk_cnt2 && wk_cnt > 0){
				return true;
			}else{
				return false;
			}
	}
    public DateTime relativetime(DateTime d, int n)
    {
		return d.AddSeconds(n);
	}
     /// <summary>
     /// Compares times of day only and ignores the dates, so the result can be negative when d2 is
     /// earlier in the day than d1.
     /// </summary>
     public int secondsafter(DateTime d1, DateTime d2)
     {
		return (d2.Hour * 60 * 60 + d2.Minute * 60 + d2.Second) - (d1.Hour * 60 * 60 + d1.Minute * 60 + d1.Second);
	}
    public int daysafter(DateTime d1, DateTime d2)
    {
		return (d2 - d1).Days;
	}
	/// <summary>
	/// Any string that Double.Parse accepts counts as a number, including signs and decimals.
	/// </summary>
	public bool isnumber(string atai)
	{
		//パース出来ないとき、例外
		try {
			Double.Parse(atai);
		}catch{
			return false;
		}
		return true;
	}
	public bool isdate(string atai)
	{
		//パース出来ないとき、例外
		try {
			DateTime.Parse(atai);
		}catch{
			return false;
		}
		return true;
	}
	/// <summary>
	/// Returns the whole-year age as of today for a date string, or "" if it does not parse.
	/// </summary>
	public string nenrei_keisan(string wk_hizuke)
	{
		if(!isdate(wk_hizuke)){
			return "";
		}
		DateTime dTimeSrc = DateTime.Parse(wk_hizuke);
		DateTime dTimeDst;
		int wk_hidukeY       = dTimeSrc.Year;
		int wk_hidukeY2;
		int wk_hidukeM       = dTimeSrc.Month;
		int wk_hidukeM2;
		int wk_hidukeD       = dTimeSrc.Day;
		int wk_hidukeD2;
		dTimeDst = DateTime.Today;
		wk_hidukeY2 = dTimeDst.Year;
		wk_hidukeM2 = dTimeDst.Month;
		wk_hidukeD2 = dTimeDst.Day;

		int age;
		// The birthday counts on the day itself: month 5 day 10 checked against month 5 day 9,
		// with years 24 apart, gives 23.
		if((wk_hidukeM < wk_hidukeM2) || (wk_hidukeM == wk_hidukeM2 && wk_hidukeD <= wk_hidukeD2) ){
			age = wk_hidukeY2 - wk_hidukeY;
		}else{
			age = wk_hidukeY2 - wk_hidukeY - 1;
		}
		return age.ToString();
	}
	/// <summary>
	/// Loads settings from the registry and writes a default back for each one that is missing,
	/// creating a random 8-character unique_id on first run. It then decodes the stored licence
	/// status and product ID. The server check runs only if a product ID is stored, its status is
	/// below "2", and it passes decode_product_id. Always returns 0.
	/// </summary>
	public int kaisi_shori()
	{
		string wk_text="";
		CaptureForm.version = "1.12";
		if(get_registory(CaptureForm.reg_name, "001", ref CaptureForm.mode) == false){
				CaptureForm.mode = "勤務";
				this.set_registory( CaptureForm.reg_name, "001", CaptureForm.mode);
			}
		if(get_registory(CaptureForm.reg_name, "002", ref CaptureForm.input_mode) == false){
				CaptureForm.input_mode = "勤務";
				this.set_registory( CaptureForm.reg_name, "002", CaptureForm.input_mode);
			}
		get_registory( CaptureForm.reg_name, "name", ref CaptureForm.user_name);
		if(get_registory(CaptureForm.reg_name, "009", ref CaptureForm.unique_id) == false){
				CaptureForm.unique_id = pass_sakusei(8, 1);
				this.set_registory( CaptureForm.reg_name, "009", CaptureForm.unique_id);
			}
		// If this read fails, wk_text keeps whatever value it held before and the status becomes
		// "0".
		if(get_registory(CaptureForm.reg_name2, "006", ref wk_text) == true){
			decode(wk_text, ref CaptureForm.licence_status);
		}else{
			CaptureForm.licence_status = "0";
		}

		if(get_registory(CaptureForm.reg_name2, "007", ref wk_text) == true){
			if(wk_text.CompareTo("") > 0){
				decode(wk_text, ref CaptureForm.product_id);
			}else{
				CaptureForm.product_id = "";
			}
		}else{
			CaptureForm.product_id = "";
		}
		// ライセンス認証フラグがＯＦＦで、プロダクトＩＤチェック
		if(CaptureForm.product_id.CompareTo("") > 0 && CaptureForm.licence_status.CompareTo("2") < 0 &&
			this.decode_product_id(CaptureForm.licence_key, CaptureForm.product_id) == 0){
			CaptureForm.licence_type = "製品版";
			// May contact the licence server and update the licence status and type through their
			// refs.
			this.check_licence(CaptureForm.product_id, CaptureForm.unique_id, CaptureForm.user_name, CaptureForm.version, ref CaptureForm.licence_status, ref CaptureForm.licence_type);
		}else{
			CaptureForm.licence_type = "体験版";
		}

		if(get_registory(CaptureForm.reg_name, "shomei", ref CaptureForm.shomei) == false){
				CaptureForm.shomei = "";
				this.set_registory( CaptureForm.reg_name, "shomei", CaptureForm.shomei);
			}
		if(get_registory(CaptureForm.reg_name, "shomei_ok", ref CaptureForm.shomei_ok) == false){
				CaptureForm.shomei_ok = "0";
				this.set_registory( CaptureForm.reg_name, "shomei_ok", CaptureForm.shomei_ok);
			}
		return 0;
	}
// プロダクトＩＤ
	public int decode_product_id(string wk_key, string idata)
	{
		int kilen, chlen;
		int i;
		int a, b, c;
		int[] wkdata =  new int[100];
		kilen = wk_key.Length;
		chlen = idata.Length;
		// Returns 0 only if idata is exactly three times the key length and every group of three
		// characters agrees with the matching key character. Any other result is 1.
		if(kilen*3 != chlen){
			return 1;
		}
		int i1 = 0;
		for(i=0;i<chlen;i++){
			c = (char)(char.Parse(idata.Substring(i, 1)));
			if(c > 64){
				wkdata[i] = (int)(c - 54);		//A--->(65-54)=11
			}else{
				wkdata[i] = (int)(c - 47);		//0--->(48-47)=1
			}
			if((i + 1)%3 == 0){
				i1++;
				// Each third character must equal the first minus (the second minus a), each step
				// wrapped into 1..36. With a = 13 and values 20 and 5, b = -8+36 = 28 and c =
				// -8+36 = 28.
				a = char.Parse(wk_key.Substring(i1 - 1, 1)) % 36 + 1;		//A--->65%36=29+1 0--->48%36=12+1
				b = wkdata[i-1] - a;		//１回目復号1
				if(b < 1){
					b = b + 36;
				}
				c = wkdata[i-2] - b;		//２回目復号1
				if(c < 1){
					c = c + 36;
				}
				if(wkdata[i] != c){
					return 1;
				}
			}
		}
		return 0;
	}
	/// <summary>
	/// Builds a random string of nagasa characters from a cryptographic generator, with each
	/// character chosen from a range by seq.
	/// </summary>
	public string pass_sakusei(int nagasa, int komoji_umu)
	{
		System.Security.Cryptography.RNGCryptoServiceProvider rnd = new System.Security.Cryptography.RNGCryptoServiceProvider();
		byte[] rndbuf = new byte[4];
		int seq;
		int wk;
		string tango = "";

		for(int i=0;i<nagasa;i++)
		{
			rnd.GetBytes(rndbuf);
			if(komoji_umu == 1)
			{
				// seq covers 0..61 when komoji_umu is 1 and 0..35 otherwise, so the +60 band is
				// reached only in the first case.
				seq = (int)(BitConverter.ToUInt32(rndbuf, 0) % 62);
			}
			else
			{
				seq = (int)(BitConverter.ToUInt32(rndbuf, 0) % 36);
			}
			// Each of the three seq bands maps to a contiguous run of character codes; for
			// example, seq 11 gives code 65.
			if(seq > 36){
				wk = seq + 60;
			}else if(seq > 10){
				wk = seq + 54;
			}else{
				wk = seq + 47;
			}
			char buf = (char)wk;
			tango = tango + buf;
		}
		return tango;
	}
	/// <summary>
	/// Reads a string value under HKLM. It returns false if the key or the value is missing, and in
	/// that case atai is left unchanged.
	/// </summary>
	public bool get_registory(string key, string item, ref string atai)
	{
		Microsoft.Win32.RegistryKey rk = null;
		try{
			rk = Microsoft.Win32.Registry.LocalMachine.OpenSubKey(key);
		// 値を取得
			atai  = rk.GetValue(item).ToString();
			}catch(Exception){
				return false;
			}finally{
				if(rk != null){
					rk.Close();
				}
			}
		return true;
	}
	/// <summary>
	/// Creates the HKLM subkey if it does not exist, then stores atai as a string value. Any
	/// exception gives false.
	/// </summary>
	public bool set_registory(string key, string item, string atai)
	{
		try{
			Microsoft.Win32.RegistryKey rk =Microsoft.Win32.Registry.LocalMachine.CreateSubKey(key);
			rk.SetValue(item, atai);
			rk.Close();
		}catch(Exception){
			return false;
		}
		return true;
	}
	/// <summary>
	/// Keeps the helper mail processes in step with connectivity and records the result in
	/// setuzoku_ok.
	/// </summary>
	public bool internet_ok()
	{
		int flag;

		//インターネットに接続しているか調べる
		if (InternetGetConnectedState(
				out flag,
				0
				)) {
			// Each helper is started at most once while its flag is 0, and only if no process with
			// that name is already running.
			if(CaptureForm.proc_sw == 0 &&
			System.Diagnostics.Process.GetProcessesByName(CaptureForm.mail_pgm).Length < 1
			)
			{
				CaptureForm.mail_proc.StartInfo.FileName =
				CaptureForm.mail_path;
				CaptureForm.mail_proc.StartInfo.WindowStyle =
				System.Diagnostics.ProcessWindowStyle.Minimized;
				CaptureForm.mail_proc.Start();
				CaptureForm.proc_sw = 1;
			}
			if(CaptureForm.proc_sw2 == 0 &&
			System.Diagnostics.Process.GetProcessesByName("mail_sousin").Length < 1
			)
			{
				CaptureForm.mail_proc2.StartInfo.FileName =
				CaptureForm.path_bin + "\\mail_sousin.exe" ;
				CaptureForm.mail_proc2.StartInfo.WindowStyle =
				System.Diagnostics.ProcessWindowStyle.Minimized;
				CaptureForm.mail_proc2.Start();
				CaptureForm.proc_sw2 = 1;
			}
			CaptureForm.setuzoku_ok = true;
			return true;
		}else{
			// When the connection is lost, the sending helper is killed and the other is asked to
			// close its window. Failures are ignored and the flags are reset so that they can
			// start again later.
			if(CaptureForm.proc_sw2 == 1){
				try{
				CaptureForm.mail_proc2.Kill();
				}catch{
				}
				CaptureForm.proc_sw2 = 0;
			}
			if(CaptureForm.proc_sw == 1){
				try{
				CaptureForm.mail_proc.CloseMainWindow();
				}catch{
				}
				CaptureForm.proc_sw = 0;
			}
			CaptureForm.setuzoku_ok = false;
			return false;
		}
	}

	/// <summary>
	/// Stores an int, which the registry keeps as a DWORD rather than a string.
	/// </summary>
	public bool set_registory_int(string key, string item, int atai)
	{
		try{
			Microsoft.Win32.RegistryKey rk =
			Microsoft.Win32.Registry.LocalMachine.CreateSubKey(key);
			rk.SetValue(item, atai);
			rk.Close();
		}catch(Exception){
			return false;
		}
		return true;
	}

	/// <summary>
	/// メールアドレスのチェック
	/// </summary>
	/// <param name="eMail">メールアドレス</param>
	/// <returns>[0=不正][1=正常]</returns>
	public int mail_check(string eMail){

		//正規表現のパターン
		Regex r = new Regex(@"(\S+)@([^\.\s]+)(?:\.([^\.\s]+))+" );
		//eMailが正規表現のパターンにマッチするかどうかを調べる
		Match m = r.Match(eMail);
		if(m.Success){
			return 1;
		} else{
			return 0;
		}
	}

	/// <summary>
	/// Posts the licence details to the licence server and sets the status and type from the reply.
	/// Returns 0 for OK, 2 for a licence already used, 3 for an invalid ID, 4 for any other reply,
	/// and 1 if the request fails, in which case nothing is changed.
	/// </summary>
	public int check_licence(string product_id, string unique_id, string user_name, string version, ref string licence_status, ref string licence_type)
	{
		string wk_text = "";
		string odata = "";
		int wk_ret;
		Microsoft.Win32.Registry.LocalMachine.CreateSubKey(@"SOFTWARE\Drabelor\timecard");

		string url = "http://www.drabelor.example/hp/db/check_product_id8.php";
		string para = "product_id=" + product_id +
			"&passwd=" + unique_id +
			"&name=" + user_name +
			"&version=" + version +
			"&pgm=";

		if(post_url_data(url, para,	ref wk_text) == false){		//ＨＴＭＬ内の指定データを読み込む
			return 1;
		}
		// Only the exact reply "*OK*" counts as success; the NG and ERR replies are matched by
		// their prefix.
		if(wk_text == "*OK*"){
			encode(product_id, ref odata);
			this.set_registory(CaptureForm.reg_name2, "007", odata);
			licence_status = "1";
			licence_type = "製品版";
			wk_ret = 0;
		}else if(wk_text.StartsWith("*NG*", StringComparison.Ordinal)){
			MessageBox.Show("当プロダクトＩＤのライセンスはすでに使用されています。", "*ERR*");
			licence_status = "2";
			licence_type = "体験版";
			wk_ret = 2;
		}else if(wk_text.StartsWith("*ERR*", StringComparison.Ordinal)){
			MessageBox.Show("当プロダクトＩＤは無効です。", "*ERR*");
			licence_status = "2";
			licence_type = "体験版";
			wk_ret = 3;
		}else{
			// For an unknown reply, a status already at "2" is kept and reported. Otherwise the
			// product ID is stored and the status is reset to "0".
			if(licence_status == "2"){
				MessageBox.Show("ライセンス登録エラー。", "*ERR*");
			}else{
				encode(product_id, ref odata);
				this.set_registory(CaptureForm.reg_name2, "007", odata);
				licence_status = "0";
				licence_type = "製品版";
			}
			wk_ret = 4;
		}
		// Every reply that gets this far saves the final status, encoded, under "006".
		encode(licence_status, ref odata);
		this.set_registory(CaptureForm.reg_name2, "006", odata);
		return wk_ret;
	}
	/// <summary>
	/// Looks up an address for a 7-digit postal code, with or without a hyphen. Returns 0 with the
	/// trimmed reply, 9 if the reply contains "NG", and 1 if the code is malformed or the request
	/// fails.
	/// </summary>
	public int get_juusho(string wk_zip, ref string wk_juusho)
	{
		int p;
		string zip_num;
		string wk_text = "";
		// Only the first hyphen is removed, so "123-4567" becomes "1234567".
		p = wk_zip.IndexOf('-');
		if(p > 0){
			zip_num = wk_zip.Substring(0, p) +
			wk_zip.Substring(p + 1);
		}else{
			zip_num = wk_zip;
		}

		if(zip_num.Length == 7 && isnumber(zip_num)){
			if(post_url_data("http://www.drabelor.example/root2006/get_juusho.php?", "zip=" + zip_num,
				ref wk_text) == false){
				return 1;
			}
			if(wk_text.IndexOf("NG") >= 0){
				return 9;
			}
			wk_juusho = wk_text.Trim();
			return 0;
		}else{
			return 1;
		}
	}

	/// <summary>
	/// Posts para without a content type and reads the reply as Shift_JIS. A failure while sending
	/// or while getting the response returns false and leaves odata unchanged.
	/// </summary>
	public bool get_url_data(string url, ref string odata, string para)
	{
		System.Net.HttpWebRequest req = System.Net.WebRequest.Create(url) as System.Net.HttpWebRequest;
		System.Net.HttpWebResponse res = null;

		try
		{
			req.Method = "POST";

			//リクエスト送信先のストリーム(Stream)を取得する
			System.IO.Stream reqStream = req.GetRequestStream();

			//リクエストデータを送信する
			System.IO.StreamWriter sw = new System.IO.StreamWriter(reqStream);

			//送信データ(文字列)を書込む
			sw.Write(para);

			//閉じる
			sw.Close();
			//サーバーからデータを取得する

			//首尾よく取得できた場合は、HttpWebResponse型に
			//codeされている内容を取得する
			res = req.GetResponse() as System.Net.HttpWebResponse;
		}catch{
			return false;
		}
		//指定した文字エンコーディングで、
		//文字を取得する（文字列として取得）

		System.IO.StreamReader sr =new System.IO.StreamReader(
		res.GetResponseStream(),
		System.Text.Encoding.GetEncoding("Shift_JIS"));

		odata = sr.ReadToEnd();

		//閉じる
		sr.Close();
		return true;
	}

	public bool post_url_data(string url, string para, ref string odata)
	{

	System.IO.Stream st = null;
	System.IO.StreamReader sr = null;
	bool ret;

		try
		{
				System.Net.WebRequest req = System.Net.WebRequest.Create( url);
				req.Method = "POST";
				// Waits at most 10 seconds, uses the system's default proxy, and sends para as
				// form-encoded data.
				req.Timeout = 10000;
			req.Proxy = System.Net.WebProxy.GetDefaultProxy();
			req.ContentType = "application/x-www-form-urlencoded";


				System.IO.Stream reqStream = req.GetRequestStream();
				System.IO.StreamWriter sw =  new System.IO.StreamWriter(reqStream);
				sw.Write(para);
				sw.Close();

			System.Net.WebResponse res = req.GetResponse();

			st = res.GetResponseStream();

			sr = new System.IO.StreamReader(st, System.Text.Encoding.GetEncoding("SHIFT-JIS"));

			odata = sr.ReadToEnd();
			ret = true;
		}catch (Exception ex){
			//ポップアップ表示で画面上にエラー内容を表示する。
			ret = false;
			// On any failure the exception message is shown to the user, false is returned, and
			// odata keeps its earlier value.
			System.Windows.Forms.MessageBox.Show(ex.Message);
		}finally{
			if (sr != null){
				sr.Close();
			}

			if (st != null){
			st.Close();
			}
		}
		return(ret);
	}
	public void kakunin_msg_hyouji(string wk_msg)
	{
		// The message reaches the dialog only through this shared field, so it must be set before
		// ShowDialog, which blocks until the dialog closes.
		CaptureForm.kakunin_msg = wk_msg;
		Fwait fmsg = new Fwait();
		fmsg.ShowDialog();
	}
	public bool mail_sousin2() {
		try {
		return true;
		}catch(Exception ex){
			System.Windows.Forms.MessageBox.Show(ex.Message, "例外エラー",
			System.Windows.Forms.MessageBoxButtons.OK,
			System.Windows.Forms.MessageBoxIcon.Warning);
		return false;
		}
	}
	/// <summary>
	/// Sends a fixed HTML message with path_data\address.txt attached as Base64 through a fixed
	/// SMTP server. On any error it shows the message and returns false.
	/// </summary>
	public bool mail_sousin(){
	try{
	System.Web.Mail.MailMessage msg=new System.Web.Mail.MailMessage();
	//差出人メールアドレスを設定
	msg.From="sender@mail.example";
	//宛先メールアドレスを設定
	msg.To="recipient@mail.example";
	//件名メールアドレスを設定
	msg.Subject="Send Using Web Mail";
	msg.BodyFormat=System.Web.Mail.MailFormat.Html;
	msg.Body="<HTML><BODY><B>Hello World!</B></BODY></HTML>";
	string file = CaptureForm.path_data + @"\address.txt";
	System.Web.Mail.MailAttachment at=new System.Web.Mail.MailAttachment(file,System.Web.Mail.MailEncoding.Base64);
	msg.Attachments.Add(at);
	System.Web.Mail.SmtpMail.SmtpServer="smtp.mail.example";
	System.Web.Mail.SmtpMail.Send(msg);
	msg=null;
	at=null;
	return true;
	}catch(Exception ex){
		//ポップアップ表示で画面上にエラー内容を表示する。
		System.Windows.Forms.MessageBox.Show(ex.Message);
	return false;
	}
	}
	/// <summary>
	/// Masks a printable string, codes 33..126, into one that decode can reverse. The output is 3
	/// random characters, then a pair for each input character: the key character shifted up by a
	/// random r, then the input character shifted down by r. A terminator follows, which is the
	/// next key character's code plus 100. Empty input or an out-of-range character gives false.
	/// </summary>
	public bool encode(string idata, ref string odata)
	{
		Random rnd = new Random();
		rnd.Next(100);
		int wk;
		int wk2;
		int wk3;
		int k;
		int i;
		string wkey = "KEY_PLACEHOLDER";
		odata = "";
		int ilen = idata.Length;
		if(ilen > 0){
			int klen = wkey.Length;
			for(i = 1; i <= 3; i++){
				// Random filler codes fall in 32..125.
				wk = rnd.Next(94) + 32;
				odata = odata + ((Char)wk).ToString();
			}
			k = 0;
			for(i = 0; i < ilen; i++){
				wk = rnd.Next(94);

				k++;
				if(k > klen){
					k = 1;
				}
				wk2 = (int)((char)char.Parse(wkey.Substring(k - 1, 1)));
				if(wk2 > 126 || wk2 < 33){
					return false;
				}

				wk3 = wk2 + wk;
				// Both shifts wrap within 94 codes. With a key character code of 65, r = 10 and
				// input code 49, the pair written is 75 and 39.
				if(wk3 > 126){
					wk3 = wk3 - 94;
				}
				odata = odata + ((Char)wk3).ToString();

				wk2 = (int)((char)char.Parse(idata.Substring(i, 1)));
				if(wk2 > 126 || wk2 < 33){
					return false;
				}

				wk3 = wk2 - wk;

				if(wk3 < 33){
					wk3 = 94 + wk3;
				}
				odata = odata + ((Char)wk3).ToString();
			}
			k+=1;
			if(k > klen){
				k = 1;
			}
			wk2 = (int)((char)char.Parse(wkey.Substring(k - 1, 1))) + 100;
			odata = odata + ((Char)wk2).ToString();
			// Padding fills the output to exactly 30 characters, since 3+2n+1+(26-2n) = 30, for
			// inputs up to 12 characters. Longer inputs get no padding.
			for(i = ilen * 2 + 5; i <= 30; i++){
				wk = rnd.Next(94) + 32;
				odata = odata + ((Char)wk).ToString();
			}
			return true;
		}else{
			return false;
		}
	}

	/// <summary>
	/// Reverses encode by reading the pairs from the fourth character onward and rebuilding r from
	/// each masked key character. It returns true when it reaches the terminator or the end of the
	/// input, and false for input of 3 characters or fewer.
	/// </summary>
	public bool decode(string idata, ref string odata)
	{
		int i;
		int ilen;
		int klen;
		int k;
		int wk;
		int wk2;
		int wk3;
		string skey = "KEY_PLACEHOLDER";
		odata = "";
		ilen = idata.Length;
		if(ilen > 3){
			klen = skey.Length;
			k = 0;
			for(i = 4; i < ilen; i+=2){
				k++;
				if(k > klen){
					k = 1;
				}
				wk2 = (int)((char)char.Parse(skey.Substring(k - 1, 1)));
				wk3 = (int)((char)char.Parse(idata.Substring(i - 1, 1)));
				// The terminator is checked with the same key position that encode used, so it is
				// found right after the last pair.
				if(wk3 == wk2 + 100){
					return true;
				}
				// A masked key character at or below the key character means encode wrapped it, so
				// 94 is added back: 75 against 65 gives r = 10, and 39+10 restores 49.
				if(wk3 > wk2){
					wk3 = wk3 - wk2;
				}else{
					wk3 = wk3 - wk2 + 94;
				}

				wk = (int)((char)char.Parse(idata.Substring(i, 1))) + wk3;
				if(wk > 126){
					wk = wk - 126 + 32;
				}
				odata = odata + ((Char)wk).ToString();
			}
		}else{
			return false;
		}
		return true;
	}
	}
}
