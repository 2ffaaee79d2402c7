/*
 * Builds a filtered cash-book report from the KASA table and writes it as HTML, CSV or XML. The
 * user picks a query field, fills the condition panel it shows, and adds SQL condition strings to
 * lstCond. The Raporla menu joins those conditions with "and", derives the ORDER BY from the sort
 * and group choices, and queries through DatabaseHelper.ReturnValues. It then writes each row
 * through WriteCell and WriteRow, which both branch on cbRtype. In CSV mode, cells collect in
 * csvCells until WriteRow ends the line. The Checked state of the Alanlar menu items decides which
 * columns appear in the header and in every row.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Data;
using System.Data.SqlServerCe;
using System.IO;
using System.Security;
using System.Collections.Generic;

namespace CashBook
{
	public class ReportWizard : System.Windows.Forms.Form
	{
		private System.Windows.Forms.MainMenu mainMenu1;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.ComboBox cbFields;
		private System.Windows.Forms.Panel panel1;
		private System.Windows.Forms.ComboBox cbcd1;
		private System.Windows.Forms.Label label3;
		/// <summary>
		/// Shared value box: its typed text feeds the condition for fields 0–2, while for fields
		/// 3–4 its SelectedIndex (0 YTL, 1 EURO, 2 USD) becomes the stored currency code.
		/// </summary>
		private System.Windows.Forms.ComboBox cbisltur;
		private System.Windows.Forms.Button button3;
		private System.Windows.Forms.Button button2;
		private System.Windows.Forms.Button button1;
		private System.Windows.Forms.MenuItem menuItem1;
		private System.Windows.Forms.MenuItem menuItem2;
		private System.Windows.Forms.ListBox lstCond;
		private System.Windows.Forms.MenuItem menuItem3;
		private System.Windows.Forms.Panel panel2;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.DateTimePicker bitarihi;
		private System.Windows.Forms.Label label4;
		private System.Windows.Forms.DateTimePicker batarihi;
		private System.Windows.Forms.Label label5;
		private System.Windows.Forms.Label label6;
		private System.Windows.Forms.MenuItem menuItem4;
		private System.Windows.Forms.MenuItem menuItem5;
		private System.Windows.Forms.Label label7;
		private System.Windows.Forms.ComboBox cbOrderBy;
		private System.Windows.Forms.ComboBox cbGroupBy;
		private System.Windows.Forms.Label label8;
		private System.Windows.Forms.ComboBox cbRtype;
		private System.Windows.Forms.Label label9;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		private System.Windows.Forms.Label label10;
		private System.Windows.Forms.MenuItem menuItem6;
		private System.Windows.Forms.MenuItem menuItem7;
		/// <summary>
		/// menuItem8 to menuItem13 are the column switches; all start checked, and their order
		/// under menuItem7 matches the column order written per row.
		/// </summary>
		private System.Windows.Forms.MenuItem menuItem8;
		private System.Windows.Forms.MenuItem menuItem9;
		private System.Windows.Forms.MenuItem menuItem10;
		private System.Windows.Forms.MenuItem menuItem11;
		private System.Windows.Forms.MenuItem menuItem12;
		private System.Windows.Forms.MenuItem menuItem13;

		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}
		

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.mainMenu1 = new System.Windows.Forms.MainMenu();
			this.menuItem1 = new System.Windows.Forms.MenuItem();
			this.menuItem2 = new System.Windows.Forms.MenuItem();
			this.menuItem4 = new System.Windows.Forms.MenuItem();
			this.menuItem5 = new System.Windows.Forms.MenuItem();
			this.menuItem6 = new System.Windows.Forms.MenuItem();
			this.menuItem7 = new System.Windows.Forms.MenuItem();
			this.menuItem8 = new System.Windows.Forms.MenuItem();
			this.menuItem9 = new System.Windows.Forms.MenuItem();
			this.menuItem10 = new System.Windows.Forms.MenuItem();
			this.menuItem11 = new System.Windows.Forms.MenuItem();
			this.menuItem12 = new System.Windows.Forms.MenuItem();
			this.menuItem13 = new System.Windows.Forms.MenuItem();
			this.menuItem3 = new System.Windows.Forms.MenuItem();
			this.label1 = new System.Windows.Forms.Label();
			this.cbFields = new System.Windows.Forms.ComboBox();
			this.panel1 = new System.Windows.Forms.Panel();
			this.button3 = new System.Windows.Forms.Button();
			this.button2 = new System.Windows.Forms.Button();
			this.button1 = new System.Windows.Forms.Button();
			this.cbcd1 = new System.Windows.Forms.ComboBox();
			this.label3 = new System.Windows.Forms.Label();
			this.cbisltur = new System.Windows.Forms.ComboBox();
			this.lstCond = new System.Windows.Forms.ListBox();
			this.panel2 = new System.Windows.Forms.Panel();
			this.label5 = new System.Windows.Forms.Label();
			this.label2 = new System.Windows.Forms.Label();
			this.bitarihi = new System.Windows.Forms.DateTimePicker();
			this.label4 = new System.Windows.Forms.Label();
			this.batarihi = new System.Windows.Forms.DateTimePicker();
			this.label6 = new System.Windows.Forms.Label();
			this.label7 = new System.Windows.Forms.Label();
			this.cbOrderBy = new System.Windows.Forms.ComboBox();
			this.cbGroupBy = new System.Windows.Forms.ComboBox();
			this.label8 = new System.Windows.Forms.Label();
			this.cbRtype = new System.Windows.Forms.ComboBox();
			this.label9 = new System.Windows.Forms.Label();
			this.label10 = new System.Windows.Forms.Label();
			this.panel1.SuspendLayout();
			this.panel2.SuspendLayout();
			this.SuspendLayout();
			// 
			// mainMenu1
			// 
			this.mainMenu1.MenuItems.Add(this.menuItem1);
			this.mainMenu1.MenuItems.Add(this.menuItem6);
			this.mainMenu1.MenuItems.Add(this.menuItem7);
			this.mainMenu1.MenuItems.Add(this.menuItem3);
			// 
			// menuItem1
			// 
			this.menuItem1.MenuItems.Add(this.menuItem2);
			this.menuItem1.MenuItems.Add(this.menuItem4);
			this.menuItem1.MenuItems.Add(this.menuItem5);
			this.menuItem1.Text = "Koşul";
			// 
			// menuItem2
			// 
			this.menuItem2.Text = "Koşul Ekle";
			this.menuItem2.Click += new System.EventHandler(this.menuItem2_Click);
			// 
			// menuItem4
			// 
			this.menuItem4.Text = "Aktif Koşul Sil";
			this.menuItem4.Click += new System.EventHandler(this.menuItem4_Click);
			// 
			// menuItem5
			// 
			this.menuItem5.Text = "Tüm Koşulları Sil";
			this.menuItem5.Click += new System.EventHandler(this.menuItem5_Click);
			// 
			// menuItem6
			// 
			this.menuItem6.Text = "Raporla";
			this.menuItem6.Click += new System.EventHandler(this.menuItem6_Click);
			// 
			// menuItem7
			// 
			this.menuItem7.MenuItems.Add(this.menuItem8);
			this.menuItem7.MenuItems.Add(this.menuItem9);
			this.menuItem7.MenuItems.Add(this.menuItem10);
			this.menuItem7.MenuItems.Add(this.menuItem11);
			this.menuItem7.MenuItems.Add(this.menuItem12);
			this.menuItem7.MenuItems.Add(this.menuItem13);
			this.menuItem7.Text = "Alanlar";
			// 
			// menuItem8
			// 
			this.menuItem8.Checked = true;
			this.menuItem8.Text = "Tarih";
			this.menuItem8.Click += new System.EventHandler(this.menuItem8_Click);
			// 
			// menuItem9
			// 
			this.menuItem9.Checked = true;
			this.menuItem9.Text = "İşlem Türü";
			this.menuItem9.Click += new System.EventHandler(this.menuItem8_Click);
			// 
			// menuItem10
			// 
			this.menuItem10.Checked = true;
			this.menuItem10.Text = "Gelir";
			this.menuItem10.Click += new System.EventHandler(this.menuItem8_Click);
			// 
			// menuItem11
			// 
			this.menuItem11.Checked = true;
			this.menuItem11.Text = "Gider";
			this.menuItem11.Click += new System.EventHandler(this.menuItem8_Click);
			// 
			// menuItem12
			// 
			this.menuItem12.Checked = true;
			this.menuItem12.Text = "Açıklama";
			this.menuItem12.Click += new System.EventHandler(this.menuItem8_Click);
			// 
			// menuItem13
			// 
			this.menuItem13.Checked = true;
			this.menuItem13.Text = "Evrak No";
			this.menuItem13.Click += new System.EventHandler(this.menuItem8_Click);
			// 
			// menuItem3
			// 
			this.menuItem3.Text = "Çıkış";
			this.menuItem3.Click += new System.EventHandler(this.menuItem3_Click);
			// 
			// label1
			// 
			this.label1.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Regular);
			this.label1.ForeColor = System.Drawing.Color.Blue;
			this.label1.Location = new System.Drawing.Point(4, 7);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(66, 15);
			this.label1.Text = "Sorgu Alanı";
			// 
			// cbFields
			// 
			this.cbFields.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Regular);
			this.cbFields.Items.Add("İşlem Türü");
			this.cbFields.Items.Add("Açıklama");
			this.cbFields.Items.Add("Evrak No");
			this.cbFields.Items.Add("Gelir İşlem Cinsi");
			this.cbFields.Items.Add("Gider İşlem Cinsi");
			this.cbFields.Items.Add("İşlem Tarihi");
			this.cbFields.Location = new System.Drawing.Point(76, 4);
			this.cbFields.Name = "cbFields";
			this.cbFields.Size = new System.Drawing.Size(148, 20);
			this.cbFields.TabIndex = 1;
			this.cbFields.SelectedIndexChanged += new System.EventHandler(this.cbFields_SelectedIndexChanged);
			// 
			// panel1
			// 
			this.panel1.Controls.Add(this.button3);
			this.panel1.Controls.Add(this.button2);
			this.panel1.Controls.Add(this.button1);
			this.panel1.Controls.Add(this.cbcd1);
			this.panel1.Controls.Add(this.label3);
			this.panel1.Controls.Add(this.cbisltur);
			this.panel1.Location = new System.Drawing.Point(4, 30);
			this.panel1.Name = "panel1";
			this.panel1.Size = new System.Drawing.Size(219, 72);
			this.panel1.Visible = false;
			// 
			// button3
			// 
			this.button3.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Regular);
			this.button3.Location = new System.Drawing.Point(148, 46);
			this.button3.Name = "button3";
			this.button3.Size = new System.Drawing.Size(63, 20);
			this.button3.TabIndex = 11;
			this.button3.Text = "Tüm Türler";
			this.button3.Click += new System.EventHandler(this.button3_Click);
			// 
			// button2
			// 
			this.button2.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Regular);
			this.button2.Location = new System.Drawing.Point(80, 46);
			this.button2.Name = "button2";
			this.button2.Size = new System.Drawing.Size(64, 20);
			this.button2.TabIndex = 10;
			this.button2.Text = "Gider Türler";
			this.button2.Click += new System.EventHandler(this.button2_Click);
			// 
			// button1
			// 
			this.button1.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Regular);
			this.button1.Location = new System.Drawing.Point(3, 46);
			this.button1.Name = "button1";
			this.button1.Size = new System.Drawing.Size(72, 20);
			this.button1.TabIndex = 9;
			this.button1.Text = "Açıklamalar";
			this.button1.Click += new System.EventHandler(this.button1_Click);
			// 
			// cbcd1
			// 
			this.cbcd1.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Regular);
			this.cbcd1.Items.Add("Eşittir");
			this.cbcd1.Items.Add("Eşit Değildir");
			this.cbcd1.Items.Add("İçerir");
			this.cbcd1.Items.Add("İçermez");
			this.cbcd1.Items.Add("İle Başlar");
			this.cbcd1.Items.Add("İle Biter");
			this.cbcd1.Location = new System.Drawing.Point(149, 19);
			this.cbcd1.Name = "cbcd1";
			this.cbcd1.Size = new System.Drawing.Size(67, 20);
			this.cbcd1.TabIndex = 7;
			// 
			// label3
			// 
			this.label3.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Bold);
			this.label3.Location = new System.Drawing.Point(3, 3);
			this.label3.Name = "label3";
			this.label3.Size = new System.Drawing.Size(100, 13);
			this.label3.Text = "İşlem Türü";
			// 
			// cbisltur
			// 
			this.cbisltur.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDown;
			this.cbisltur.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Regular);
			this.cbisltur.Location = new System.Drawing.Point(3, 19);
			this.cbisltur.Name = "cbisltur";
			this.cbisltur.Size = new System.Drawing.Size(143, 20);
			this.cbisltur.TabIndex = 6;
			// 
			// lstCond
			// 
			this.lstCond.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Regular);
			this.lstCond.Location = new System.Drawing.Point(4, 120);
			this.lstCond.Name = "lstCond";
			this.lstCond.Size = new System.Drawing.Size(220, 119);
			this.lstCond.TabIndex = 3;
			// 
			// panel2
			// 
			this.panel2.Controls.Add(this.label5);
			this.panel2.Controls.Add(this.label2);
			this.panel2.Controls.Add(this.bitarihi);
			this.panel2.Controls.Add(this.label4);
			this.panel2.Controls.Add(this.batarihi);
			this.panel2.Location = new System.Drawing.Point(4, 30);
			this.panel2.Name = "panel2";
			this.panel2.Size = new System.Drawing.Size(221, 72);
			this.panel2.Visible = false;
			// 
			// label5
			// 
			this.label5.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Bold);
			this.label5.Location = new System.Drawing.Point(5, 7);
			this.label5.Name = "label5";
			this.label5.Size = new System.Drawing.Size(214, 13);
			this.label5.Text = "Başlangıç ve Bitiş Tarihini belirleyiniz";
			// 
			// label2
			// 
			this.label2.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Bold);
			this.label2.Location = new System.Drawing.Point(5, 48);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(84, 13);
			this.label2.Text = "Bitiş Tarihi";
			// 
			// bitarihi
			// 
			this.bitarihi.CustomFormat = "dd-MM-yyyy";
			this.bitarihi.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Regular);
			this.bitarihi.Format = System.Windows.Forms.DateTimePickerFormat.Custom;
			this.bitarihi.Location = new System.Drawing.Point(107, 48);
			this.bitarihi.Name = "bitarihi";
			this.bitarihi.Size = new System.Drawing.Size(79, 20);
			this.bitarihi.TabIndex = 5;
			this.bitarihi.Value = new System.DateTime(2007, 3, 20, 0, 0, 0, 0);
			// 
			// label4
			// 
			this.label4.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Bold);
			this.label4.Location = new System.Drawing.Point(5, 26);
			this.label4.Name = "label4";
			this.label4.Size = new System.Drawing.Size(96, 13);
			this.label4.Text = "Başlangıç Tarihi";
			// 
			// batarihi
			// 
			this.batarihi.CustomFormat = "dd-MM-yyyy";
			this.batarihi.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Regular);
			this.batarihi.Format = System.Windows.Forms.DateTimePickerFormat.Custom;
			this.batarihi.Location = new System.Drawing.Point(107, 26);
			this.batarihi.Name = "batarihi";
			this.batarihi.Size = new System.Drawing.Size(79, 20);
			this.batarihi.TabIndex = 3;
			this.batarihi.Value = new System.DateTime(2007, 3, 20, 0, 0, 0, 0);
			// 
			// label6
			// 
			this.label6.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Bold);
			this.label6.ForeColor = System.Drawing.Color.Blue;
			this.label6.Location = new System.Drawing.Point(4, 105);
			this.label6.Name = "label6";
			this.label6.Size = new System.Drawing.Size(75, 13);
			this.label6.Text = "Koşullar :";
			// 
			// label7
			// 
			this.label7.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Regular);
			this.label7.Location = new System.Drawing.Point(3, 246);
			this.label7.Name = "label7";
			this.label7.Size = new System.Drawing.Size(72, 15);
			this.label7.Text = "Sıralama Alanı";
			// 
			// cbOrderBy
			// 
			this.cbOrderBy.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Regular);
			this.cbOrderBy.Items.Add("İşlem Tarihi");
			this.cbOrderBy.Items.Add("Evrak No");
			this.cbOrderBy.Items.Add("İşlem Türü");
			this.cbOrderBy.Items.Add("Gelir Para Türü");
			this.cbOrderBy.Items.Add("Gelir Miktar");
			this.cbOrderBy.Items.Add("Gider Para Türü");
			this.cbOrderBy.Items.Add("Gider Miktar");
			this.cbOrderBy.Items.Add("Açıklama");
			this.cbOrderBy.Location = new System.Drawing.Point(75, 243);
			this.cbOrderBy.Name = "cbOrderBy";
			this.cbOrderBy.Size = new System.Drawing.Size(149, 20);
			this.cbOrderBy.TabIndex = 8;
			// 
			// cbGroupBy
			// 
			this.cbGroupBy.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Regular);
			this.cbGroupBy.Items.Add("(Gruplama Yok)");
			this.cbGroupBy.Items.Add("İşlem Türüne Göre");
			this.cbGroupBy.Items.Add("Tarihe Göre");
			this.cbGroupBy.Items.Add("Gelir İşlem Cinsine Göre");
			this.cbGroupBy.Items.Add("Gider İşlem Cinsine Göre");
			this.cbGroupBy.Location = new System.Drawing.Point(75, 269);
			this.cbGroupBy.Name = "cbGroupBy";
			this.cbGroupBy.Size = new System.Drawing.Size(149, 20);
			this.cbGroupBy.TabIndex = 11;
			// 
			// label8
			// 
			this.label8.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Regular);
			this.label8.Location = new System.Drawing.Point(3, 272);
			this.label8.Name = "label8";
			this.label8.Size = new System.Drawing.Size(72, 15);
			this.label8.Text = "Rapor Grupla";
			// 
			// cbRtype
			// 
			this.cbRtype.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Regular);
			this.cbRtype.Items.Add("HTML");
			this.cbRtype.Items.Add("CSV");
			this.cbRtype.Items.Add("XML");
			this.cbRtype.Location = new System.Drawing.Point(75, 295);
			this.cbRtype.Name = "cbRtype";
			this.cbRtype.Size = new System.Drawing.Size(149, 20);
			this.cbRtype.TabIndex = 14;
			// 
			// label9
			// 
			this.label9.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Regular);
			this.label9.Location = new System.Drawing.Point(3, 298);
			this.label9.Name = "label9";
			this.label9.Size = new System.Drawing.Size(72, 15);
			this.label9.Text = "Rapor Tipi";
			// 
			// label10
			// 
			this.label10.Location = new System.Drawing.Point(8, 323);
			this.label10.Name = "label10";
			this.label10.Size = new System.Drawing.Size(71, 20);
			this.label10.Text = "                   ";
			// 
			// ReportWizard
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
			this.AutoScroll = true;
			this.ClientSize = new System.Drawing.Size(240, 268);
			this.Controls.Add(this.label10);
			this.Controls.Add(this.cbRtype);
			this.Controls.Add(this.label9);
			this.Controls.Add(this.cbGroupBy);
			this.Controls.Add(this.label8);
			this.Controls.Add(this.cbOrderBy);
			this.Controls.Add(this.label7);
			this.Controls.Add(this.label6);
			this.Controls.Add(this.panel2);
			this.Controls.Add(this.lstCond);
			this.Controls.Add(this.panel1);
			this.Controls.Add(this.cbFields);
			this.Controls.Add(this.label1);
			this.Menu = this.mainMenu1;
			this.Name = "rap_wiz";
			this.Text = "Raporlama Sihirbazı";
			this.Load += new System.EventHandler(this.ReportWizard_Load);
			this.panel1.ResumeLayout(false);
			this.panel2.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion

		public ReportWizard()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
		}
		/// <summary>
		/// Switches the condition UI by cbFields.SelectedIndex, whose values must follow the order
		/// of the items added to cbFields. Index −1 changes nothing.
		/// </summary>
		private void PrepareConditionPanel()
		{
			// Button texts are reset here because the Açıklama and Evrak No cases overwrite
			// button1.Text.
			if(cbFields.SelectedIndex == 0)
			{
				label3.Text="İşlem Türü";
				button1.Text="Gelir Türler";
				button2.Text="Gider Türler";
				button3.Text="Tüm Türler";

				cbcd1.Visible=true;
				button1.Visible=true;
				button2.Visible=true;
				button3.Visible=true;
				panel1.Visible=true;
				panel2.Visible=false;
				cbisltur.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDown;
				// Clearing removes the currency list left by fields 3–4, so it cannot be offered
				// as values for a text field.
				cbisltur.Items.Clear();
			}
			else if(cbFields.SelectedIndex == 1)
			{
				label3.Text="Açıklama";
				button1.Text="Açıklamalar";
				cbcd1.Visible=true;
				button1.Visible=true;
				button2.Visible=false;
				button3.Visible=false;
				panel1.Visible=true;
				panel2.Visible=false;
				cbisltur.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDown;
				cbisltur.Items.Clear();
			}
			else if(cbFields.SelectedIndex == 2)
			{
				label3.Text="Evrak No";
				button1.Text="Evrak Nolar";
				cbcd1.Visible=true;
				button1.Visible=true;
				button2.Visible=false;
				button3.Visible=false;
				panel1.Visible=true;
				panel2.Visible=false;
				cbisltur.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDown;
				cbisltur.Items.Clear();
			}
			else if(cbFields.SelectedIndex == 3 || cbFields.SelectedIndex == 4)
			{
				label3.Text = cbFields.Text;
				button1.Visible=false;
				button2.Visible=false;
				button3.Visible=false;
				cbcd1.Visible=false;
				panel1.Visible=true;
				panel2.Visible=false;
				cbisltur.Items.Clear();
				cbisltur.Items.Add("YTL");
				cbisltur.Items.Add("EURO");
				cbisltur.Items.Add("USD");
				cbisltur.SelectedIndex = 0;
				// DropDownList stops free typing, so SelectedIndex stays 0–2 and always maps to a
				// currency code.
				cbisltur.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			}
			else if(cbFields.SelectedIndex == 5)
			{
				panel1.Visible=false;
				panel2.Visible=true;
			}
		}
		private void button3_Click(object sender, System.EventArgs e)
		{
			DatabaseHelper.FillIslTur("ISLTUR","KASA",ref cbisltur);
		}

		/// <summary>
		/// For field 0 this passes "Gider" with "&lt;&gt;", while button2 passes "Gelir" with
		/// "&lt;&gt;". Fields 1 and 2 list distinct ACIKLAMA or EVRAKNO values.
		/// </summary>
		private void button1_Click(object sender, System.EventArgs e)
		{
			if(cbFields.SelectedIndex == 0)
			{
				DatabaseHelper.FillIslTur2("Gider",ref cbisltur,"<>");
			}
			else if(cbFields.SelectedIndex == 1)
			{
				DatabaseHelper.FillIslTur("ACIKLAMA","KASA",ref cbisltur);
			}
			else if(cbFields.SelectedIndex == 2)
			{
				DatabaseHelper.FillIslTur("EVRAKNO","KASA",ref cbisltur);
			}
		}

		private void button2_Click(object sender, System.EventArgs e)
		{
			DatabaseHelper.FillIslTur2("Gelir",ref cbisltur,"<>");
		}

		/// <summary>
		/// Turns the visible panel into one condition string and appends it to lstCond; nothing is
		/// appended when no case produced a string.
		/// </summary>
		private void menuItem2_Click(object sender, System.EventArgs e)
		{
			string cond="";
			if(cbFields.SelectedIndex == 0 || cbFields.SelectedIndex == 1 || cbFields.SelectedIndex == 2)
			{
				if(cbFields.SelectedIndex == 0)
				{
					cond = DatabaseHelper.PrepareCondition2("ISLTUR",cbisltur.Text,cbcd1.SelectedIndex);
				}
				else if(cbFields.SelectedIndex == 1)
				{
					cond = DatabaseHelper.PrepareCondition2("ACIKLAMA",cbisltur.Text,cbcd1.SelectedIndex);
				}
				else if(cbFields.SelectedIndex == 2)
				{
					cond = DatabaseHelper.PrepareCondition2("EVRAKNO",cbisltur.Text,cbcd1.SelectedIndex);
				}

			}
			else if(cbFields.SelectedIndex == 3 || cbFields.SelectedIndex == 4)
			{
				if(cbFields.SelectedIndex == 3)
				{
					// Example: Gelir İşlem Cinsi with EURO selected gives "(GETYPE = 1 )".
					cond = "(GETYPE = "+cbisltur.SelectedIndex.ToString()+" )";
				}
				else
				{
					cond = "(GITYPE = "+cbisltur.SelectedIndex.ToString()+" )";
				}
			}
			else if(cbFields.SelectedIndex == 5)
			{
				// BETWEEN includes both ends, with the start date first; if the start is later
				// than the end, the condition matches no rows.
				cond = "( KTAR BETWEEN "+ String.Format("'{0}'",batarihi.Value.ToString(DatabaseHelper.SQLDF))+ " and "+String.Format("'{0}'",bitarihi.Value.ToString(DatabaseHelper.SQLDF))+" )";

			}
			if(cond != "") lstCond.Items.Add(cond);
		}

		private void ReportWizard_Load(object sender, System.EventArgs e)
		{
			// Moving cbFields from −1 to 0 already raises SelectedIndexChanged, so the explicit
			// PrepareConditionPanel call below repeats it harmlessly.
			cbFields.SelectedIndex = 0;
			cbcd1.SelectedIndex = 0;
			cbOrderBy.SelectedIndex = 0;
			cbGroupBy.SelectedIndex = 0;
			cbRtype.SelectedIndex = 0;
			PrepareConditionPanel();
			lstCond.Items.Clear();
			// Overrides the designer's fixed date with today.
			batarihi.Value = DateTime.Today;
			bitarihi.Value = DateTime.Today;
		}

		private void menuItem3_Click(object sender, System.EventArgs e)
		{
			this.Close();			
		}

		private void cbFields_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			PrepareConditionPanel();
		}

		private void menuItem5_Click(object sender, System.EventArgs e)
		{
			lstCond.Items.Clear();
		}

		private void menuItem4_Click(object sender, System.EventArgs e)
		{
			if(lstCond.Items.Count == 0) return;
			// With no selection, nothing is removed.
			if(lstCond.SelectedIndex >= 0)
			{
				lstCond.Items.RemoveAt(lstCond.SelectedIndex);
			}
		}

		private void menuItem6_Click(object sender, System.EventArgs e)
		{
			if(lstCond.Items.Count == 0)
			{
				MessageBox.Show("Koşul belirtilmemiş.","Dikkat",MessageBoxButtons.OK,MessageBoxIcon.Hand,MessageBoxDefaultButton.Button1);
				return;
			}
			int count=0;
			string cond="";
			// Example: items "(A)" and "(B)" give "(A) and (B) and "; removing the last four
			// characters leaves "(A) and (B) " with a trailing space.
			for(count=0;count<lstCond.Items.Count;count++)
			{
				cond+=lstCond.Items[count].ToString()+@" and ";
			}
			cond=cond.Remove(cond.Length-4,4);
			string orderby="";
			// Cases follow the item order of cbOrderBy.
			switch(cbOrderBy.SelectedIndex)
			{
				case 0:
					orderby = "KTAR";
					break;
				case 1:
					orderby = "EVRAKNO";
					break;
				case 2:
					orderby = "ISLTUR";
					break;
				case 3:
					orderby = "GETYPE";
					break;
				case 4:
					orderby  = "GELIR";
					break;
				case 5:
					orderby = "GITYPE";
					break;
				case 6:
					orderby = "GIDER";
					break;
				case 7:
					orderby = "ACIKLAMA";
					break;
			}
			DataTable tt = new DataTable();
			object[,] ob = new object[1,1];
			int cr=0;
			// Gruplamada önce grup alanına, sonra sıralama alanına göre sıralanır
			string[] groups = {"","ISLTUR","KTAR","GETYPE","GITYPE"};
			// Position equals the stored GETYPE/GITYPE code.
			string[] currencies = {"YTL","EURO","USD"};
			string group = groups[cbGroupBy.SelectedIndex];
			string lastTitle = "";
			if(group != "")
			{
				orderby = group+", "+orderby;
			}
			string[] ext = {"htm","csv","xml"};
			// StreamWriter(path) creates or overwrites the file, such as test.csv, relative to the
			// working directory.
			StreamWriter f = new StreamWriter("test."+ext[cbRtype.SelectedIndex]);
			try
			{
				if(cbRtype.SelectedIndex == 0)
				{
					f.WriteLine("<head>");
					f.WriteLine("<meta http-equiv=\"Content-Language\" content=\"tr\" />");
					f.WriteLine("<meta http-equiv=\"Content-Type\" content=\"text/html; charset=utf-8\" />");
					f.WriteLine("<title>KASA RAPORU</title>");
					f.WriteLine("</head>");
					f.WriteLine("<body>");
					f.WriteLine("<table border=\"1\">");
				}
				else if(cbRtype.SelectedIndex == 2)
				{
					f.WriteLine("<?xml version=\"1.0\" encoding=\"utf-8\"?>");
					f.WriteLine("<KASA_RAPORU>");
				}
				// XML has no header row because its element names label each value. Gelir and
				// Gider each get an amount cell and a "Tür" cell, matching the two cells per row
				// and ColumnCount.
				if(cbRtype.SelectedIndex != 2)
				{
					WriteRow(f,false);
					if(menuItem8.Checked==true) 
					{
						WriteCell(f,"","Tarih");
					}
					if(menuItem9.Checked==true) 
					{
						WriteCell(f,"","İşlem Türü");
					}
					if(menuItem10.Checked==true) 
					{
						WriteCell(f,"","Gelir");
						WriteCell(f,"","Tür");
					}
					if(menuItem11.Checked==true) 
					{
						WriteCell(f,"","Gider");
						WriteCell(f,"","Tür");
					}
					if(menuItem12.Checked==true) 
					{
						WriteCell(f,"","Açıklama");
					}
					if(menuItem13.Checked==true) 
					{
						WriteCell(f,"","Evrak No");
					}
					WriteRow(f,true);
				}
				// Rows are written only when the helper returns true; the closing tags below are
				// written either way.
				if(DatabaseHelper.ReturnValues("Select * from KASA Where "+cond,"Order By "+orderby,ref ob,ref tt))
				{
					for(int co=0;co<tt.Rows.Count;co++)
					{
						if(group != "")
						{
							// Grup değeri değişince başlık yazılır
							object gval = tt.Rows[co][group];
							// A DBNull group value gives an empty title. KTAR titles are whole
							// days, so rows from one day share one group.
							string title = gval.ToString();
							if(gval != DBNull.Value && group == "KTAR")
							{
								title = Convert.ToDateTime(gval).ToString("dd-MM-yyyy");
							}
							else if(gval != DBNull.Value && group != "ISLTUR")
							{
								// Currency codes outside 0–2 throw here.
								title = currencies[Convert.ToInt32(gval)];
							}
							if(co == 0 || title != lastTitle)
							{
								if(cbRtype.SelectedIndex == 0)
								{
									// colspan from ColumnCount makes the title span exactly the
									// selected columns.
									f.WriteLine("<tr><td colspan=\""+ColumnCount()+"\"><b>"+title+"</b></td></tr>");
								}
								else if(cbRtype.SelectedIndex == 1)
								{
									// In CSV the title becomes a single-cell line.
									WriteCell(f,"",title);
									WriteRow(f,true);
								}
								else
								{
									// Each new group closes the previous GRUP; the first row has
									// none to close.
									if(co > 0) f.WriteLine("</GRUP>");
									f.WriteLine("<GRUP "+group+"=\""+SecurityElement.Escape(title)+"\">");
								}
								lastTitle = title;
							}
						}
						WriteRow(f,false);
						if(menuItem8.Checked==true) 
						{
							// Columns are read by position: 1 ISLTUR, 2 GELIR, 3 GETYPE, 4 GIDER,
							// 5 GITYPE, 6 ACIKLAMA, 7 EVRAKNO, 8 KTAR. These positions depend on
							// the column order that "Select *" returns.
							WriteCell(f,"KTAR",Convert.ToDateTime(tt.Rows[co][8]).ToString("dd-MM-yyyy"));
						}
						if(menuItem9.Checked==true) 
						{
							WriteCell(f,"ISLTUR",tt.Rows[co][1].ToString());
						}
						if(menuItem10.Checked==true) 
						{
							if(tt.Rows[co][2] != System.DBNull.Value)
							{
								cr=Convert.ToInt32(tt.Rows[co][3]);
								WriteCell(f,"GELIR",tt.Rows[co][2].ToString());
								if(cr==0)
								{
									WriteCell(f,"GETYPE","YTL");
								}
								else if(cr==1)
								{
									WriteCell(f,"GETYPE","EURO");
								}
								else if(cr==2)
								{
									WriteCell(f,"GETYPE","USD");
								}
							}
							else
							{
								// Two blank cells keep later columns aligned when there is no
								// amount.
								WriteCell(f,"GELIR"," ");
								WriteCell(f,"GETYPE"," ");
							}
						}
						if(menuItem11.Checked==true) 
						{
							if(tt.Rows[co][4] != DBNull.Value)
							{
								cr=Convert.ToInt32(tt.Rows[co][5]);	
								WriteCell(f,"GIDER",tt.Rows[co][4].ToString());
								if(cr==0)
								{
									WriteCell(f,"GITYPE","YTL");
								}
								else if(cr==1)
								{
									WriteCell(f,"GITYPE","EURO");
								}
								else if(cr==2)
								{
									WriteCell(f,"GITYPE","USD");
								}
							}
							else
							{
								WriteCell(f,"GIDER"," ");
								WriteCell(f,"GITYPE"," ");
							}
						}
						if(menuItem12.Checked==true) 
						{
							WriteCell(f,"ACIKLAMA",tt.Rows[co][6].ToString());
						}
						if(menuItem13.Checked==true) 
						{
							WriteCell(f,"EVRAKNO",tt.Rows[co][7].ToString());
						}
						WriteRow(f,true);
					}
					// Closes the last GRUP, which exists only when a row opened one.
					if(cbRtype.SelectedIndex == 2 && group != "" && tt.Rows.Count > 0)
					{
						f.WriteLine("</GRUP>");
					}
				}
				tt.Clear();
				tt.Dispose();
				if(cbRtype.SelectedIndex == 0)
				{
					f.WriteLine("</table>");
					f.WriteLine("</body>");
					f.WriteLine("</html>");
				}
				else if(cbRtype.SelectedIndex == 2)
				{
					f.WriteLine("</KASA_RAPORU>");
				}
			}
			finally
			{
				// Closing runs even on an exception. Clearing csvCells drops half-built cells so
				// they cannot leak into the next report.
				f.Close();
				csvCells.Clear();
			}
			// Shown only after success, since an exception passes through the finally block.
			MessageBox.Show("ok.");
		}

		// CSV satırının hücreleri
		private List<string> csvCells = new List<string>();

		// Rapor tipine göre bir hücre: HTML'de td, CSV'de satıra eklenir, XML'de alan adında element
		private void WriteCell(StreamWriter f, string field, string value)
		{
			if(cbRtype.SelectedIndex == 0)
			{
				f.WriteLine("<td>"+value+"</td>");
			}
			else if(cbRtype.SelectedIndex == 1)
			{
				// CSV quoting: a value containing ';', '"' or a newline is wrapped in quotes, with
				// inner quotes doubled. Example: a"b becomes "a""b".
				if(value.IndexOfAny(new char[]{';','"','\n'}) >= 0)
				{
					value = "\""+value.Replace("\"","\"\"")+"\"";
				}
				csvCells.Add(value);
			}
			else
			{
				// Header cells pass an empty field name, but they never reach this branch because
				// XML skips the header row.
				f.WriteLine("<"+field+">"+SecurityElement.Escape(value)+"</"+field+">");
			}
		}

		// Satır başı ve sonu: HTML'de tr, XML'de KASA elementi, CSV'de hücreler ';' ile ayrılmış bir satır
		private void WriteRow(StreamWriter f, bool end)
		{
			// In CSV, starting a row does nothing; ending it writes the collected cells joined by
			// ';' and empties the list.
			if(cbRtype.SelectedIndex == 0)
			{
				f.WriteLine(end ? "</tr>" : "<tr>");
			}
			else if(cbRtype.SelectedIndex == 2)
			{
				f.WriteLine(end ? "</KASA>" : "<KASA>");
			}
			else if(end)
			{
				f.WriteLine(String.Join(";",csvCells.ToArray()));
				csvCells.Clear();
			}
		}

		// Seçili alanların tablo sütunu sayısı (Gelir ve Gider tutar ve tür olarak iki sütun)
		private int ColumnCount()
		{
			// Example: with all six items checked, 4 single columns plus 2×2 gives 8.
			int span = 0;
			foreach(MenuItem m in menuItem7.MenuItems)
			{
				if(m.Checked) span += (m == menuItem10 || m == menuItem11) ? 2 : 1;
			}
			return span;
		}

		/// <summary>
		/// Shared by all six Alanlar items; the toggled state takes effect at the next report.
		/// </summary>
		private void menuItem8_Click(object sender, System.EventArgs e)
		{
			(sender as MenuItem).Checked = !(sender as MenuItem).Checked;
		}
	}
}
