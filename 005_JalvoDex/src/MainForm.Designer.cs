using System;
using System.Diagnostics;
using System.IO;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using JalvoDex.DalberaCustom;
using System.Threading.Tasks;
using JalvoDex.about;
using JalvoDex.Tool;
using BaseLib;
using Disposition;
using JalvoDex.Const;

namespace JalvoDex
{
    partial class MainForm
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MainForm));
            this.txTopToolStrip = new TX.Framework.WindowUI.Controls.TXToolStrip();
            this.webSiteToolStripButton = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.contactUsToolStripButton = new System.Windows.Forms.ToolStripButton();
            this.toolStripButton1 = new System.Windows.Forms.ToolStripButton();
            this.helpIStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.文档ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.iSP工具使用说明ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.oTA开发工具使用说明ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.关于ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.txMenuStrip1 = new TX.Framework.WindowUI.Controls.TXMenuStrip();
            this.toolStripMenuItem1 = new System.Windows.Forms.ToolStripMenuItem();
            this.串口设置ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.烧录设置ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.帧数据结构设置ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.seniorToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.logToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.日志等级ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.关闭ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.信息ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.调试ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.日志目录ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.语言ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.中文ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.英文ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.UserControlToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.工具ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.cRCToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.文件加密解密ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.自定义发送数据ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.进制转换ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.包序列号地址转换ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.hex文件合并工具ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripStatusLabel1 = new System.Windows.Forms.ToolStripStatusLabel();
            this.StripStatus1 = new TX.Framework.WindowUI.Controls.TXStatusStrip();
            this.toolStripSeparator3 = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripProgressBar1 = new System.Windows.Forms.ToolStripProgressBar();
            this.userControlTxPanel = new TX.Framework.WindowUI.Controls.TXPanel();
            this.txTopToolStrip.SuspendLayout();
            this.txMenuStrip1.SuspendLayout();
            this.StripStatus1.SuspendLayout();
            this.SuspendLayout();
            // 
            // txTopToolStrip
            // 
            this.txTopToolStrip.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(238)))), ((int)(((byte)(247)))), ((int)(((byte)(252)))));
            this.txTopToolStrip.BeginBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(238)))), ((int)(((byte)(247)))), ((int)(((byte)(252)))));
            this.txTopToolStrip.EndBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(238)))), ((int)(((byte)(247)))), ((int)(((byte)(252)))));
            this.txTopToolStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.webSiteToolStripButton,
            this.toolStripSeparator1,
            this.contactUsToolStripButton,
            this.toolStripButton1});
            this.txTopToolStrip.Location = new System.Drawing.Point(3, 60);
            this.txTopToolStrip.Name = "txTopToolStrip";
            this.txTopToolStrip.Size = new System.Drawing.Size(1657, 25);
            this.txTopToolStrip.TabIndex = 5;
            this.txTopToolStrip.Text = "txToolStrip1";
            // 
            // webSiteToolStripButton
            // 
            this.webSiteToolStripButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.webSiteToolStripButton.Image = ((System.Drawing.Image)(resources.GetObject("webSiteToolStripButton.Image")));
            this.webSiteToolStripButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.webSiteToolStripButton.Name = "webSiteToolStripButton";
            this.webSiteToolStripButton.Size = new System.Drawing.Size(23, 22);
            this.webSiteToolStripButton.Text = "官网";
            this.webSiteToolStripButton.Click += new System.EventHandler(this.webSiteToolStripButton_Click);
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            this.toolStripSeparator1.Size = new System.Drawing.Size(6, 25);
            // 
            // contactUsToolStripButton
            // 
            this.contactUsToolStripButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.contactUsToolStripButton.Image = ((System.Drawing.Image)(resources.GetObject("contactUsToolStripButton.Image")));
            this.contactUsToolStripButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.contactUsToolStripButton.Name = "contactUsToolStripButton";
            this.contactUsToolStripButton.Size = new System.Drawing.Size(23, 22);
            this.contactUsToolStripButton.Text = "联系我们";
            this.contactUsToolStripButton.Visible = false;
            this.contactUsToolStripButton.Click += new System.EventHandler(this.contactUsToolStripButton_Click);
            // 
            // toolStripButton1
            // 
            this.toolStripButton1.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripButton1.Image = global::JalvoDex.Properties.Resources.signOut_;
            this.toolStripButton1.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripButton1.Name = "toolStripButton1";
            this.toolStripButton1.Size = new System.Drawing.Size(23, 22);
            this.toolStripButton1.Text = "退出登录";
            this.toolStripButton1.Click += new System.EventHandler(this.toolStripButton1_Click);
            // 
            // helpIStripMenuItem
            // 
            this.helpIStripMenuItem.AccessibleName = "HelpMenuItem";
            this.helpIStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.文档ToolStripMenuItem,
            this.关于ToolStripMenuItem});
            this.helpIStripMenuItem.Font = new System.Drawing.Font("微软雅黑", 12F);
            this.helpIStripMenuItem.ForeColor = System.Drawing.SystemColors.ActiveCaptionText;
            this.helpIStripMenuItem.Name = "helpIStripMenuItem";
            this.helpIStripMenuItem.Size = new System.Drawing.Size(54, 25);
            this.helpIStripMenuItem.Text = "帮助";
            // 
            // 文档ToolStripMenuItem
            // 
            this.文档ToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.iSP工具使用说明ToolStripMenuItem,
            this.oTA开发工具使用说明ToolStripMenuItem});
            this.文档ToolStripMenuItem.Name = "文档ToolStripMenuItem";
            this.文档ToolStripMenuItem.Size = new System.Drawing.Size(144, 26);
            this.文档ToolStripMenuItem.Text = "应用指南";
            // 
            // iSP工具使用说明ToolStripMenuItem
            // 
            this.iSP工具使用说明ToolStripMenuItem.Name = "iSP工具使用说明ToolStripMenuItem";
            this.iSP工具使用说明ToolStripMenuItem.Size = new System.Drawing.Size(273, 26);
            this.iSP工具使用说明ToolStripMenuItem.Text = "ISPTool使用说明";
            this.iSP工具使用说明ToolStripMenuItem.Click += new System.EventHandler(this.iSP工具使用说明ToolStripMenuItem_Click);
            // 
            // oTA开发工具使用说明ToolStripMenuItem
            // 
            this.oTA开发工具使用说明ToolStripMenuItem.Name = "oTA开发工具使用说明ToolStripMenuItem";
            this.oTA开发工具使用说明ToolStripMenuItem.Size = new System.Drawing.Size(273, 26);
            this.oTA开发工具使用说明ToolStripMenuItem.Text = "赛元OTA开发工具使用说明";
            this.oTA开发工具使用说明ToolStripMenuItem.Click += new System.EventHandler(this.oTA开发工具使用说明ToolStripMenuItem_Click);
            // 
            // 关于ToolStripMenuItem
            // 
            this.关于ToolStripMenuItem.Name = "关于ToolStripMenuItem";
            this.关于ToolStripMenuItem.Size = new System.Drawing.Size(144, 26);
            this.关于ToolStripMenuItem.Text = "关于";
            this.关于ToolStripMenuItem.Click += new System.EventHandler(this.关于ToolStripMenuItem_Click);
            // 
            // txMenuStrip1
            // 
            this.txMenuStrip1.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(238)))), ((int)(((byte)(247)))), ((int)(((byte)(252)))));
            this.txMenuStrip1.BeginBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(238)))), ((int)(((byte)(247)))), ((int)(((byte)(252)))));
            this.txMenuStrip1.EndBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(238)))), ((int)(((byte)(247)))), ((int)(((byte)(252)))));
            this.txMenuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripMenuItem1,
            this.seniorToolStripMenuItem,
            this.helpIStripMenuItem,
            this.UserControlToolStripMenuItem,
            this.工具ToolStripMenuItem});
            this.txMenuStrip1.Location = new System.Drawing.Point(3, 31);
            this.txMenuStrip1.Name = "txMenuStrip1";
            this.txMenuStrip1.Size = new System.Drawing.Size(1657, 29);
            this.txMenuStrip1.TabIndex = 3;
            this.txMenuStrip1.Text = "txMenuStrip1";
            // 
            // toolStripMenuItem1
            // 
            this.toolStripMenuItem1.AccessibleName = "HelpMenuItem";
            this.toolStripMenuItem1.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.串口设置ToolStripMenuItem,
            this.烧录设置ToolStripMenuItem,
            this.帧数据结构设置ToolStripMenuItem});
            this.toolStripMenuItem1.Font = new System.Drawing.Font("微软雅黑", 12F);
            this.toolStripMenuItem1.ForeColor = System.Drawing.SystemColors.ActiveCaptionText;
            this.toolStripMenuItem1.Name = "toolStripMenuItem1";
            this.toolStripMenuItem1.Size = new System.Drawing.Size(54, 25);
            this.toolStripMenuItem1.Text = "设置";
            // 
            // 串口设置ToolStripMenuItem
            // 
            this.串口设置ToolStripMenuItem.Name = "串口设置ToolStripMenuItem";
            this.串口设置ToolStripMenuItem.Size = new System.Drawing.Size(192, 26);
            this.串口设置ToolStripMenuItem.Text = "串口设置";
            this.串口设置ToolStripMenuItem.Click += new System.EventHandler(this.串口设置ToolStripMenuItem_Click);
            // 
            // 烧录设置ToolStripMenuItem
            // 
            this.烧录设置ToolStripMenuItem.Name = "烧录设置ToolStripMenuItem";
            this.烧录设置ToolStripMenuItem.Size = new System.Drawing.Size(192, 26);
            this.烧录设置ToolStripMenuItem.Text = "烧录设置";
            this.烧录设置ToolStripMenuItem.Click += new System.EventHandler(this.烧录设置ToolStripMenuItem_Click);
            // 
            // 帧数据结构设置ToolStripMenuItem
            // 
            this.帧数据结构设置ToolStripMenuItem.Name = "帧数据结构设置ToolStripMenuItem";
            this.帧数据结构设置ToolStripMenuItem.Size = new System.Drawing.Size(192, 26);
            this.帧数据结构设置ToolStripMenuItem.Text = "帧数据结构设置";
            this.帧数据结构设置ToolStripMenuItem.Click += new System.EventHandler(this.帧数据结构设置ToolStripMenuItem_Click);
            // 
            // seniorToolStripMenuItem
            // 
            this.seniorToolStripMenuItem.AccessibleName = "HelpMenuItem";
            this.seniorToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.logToolStripMenuItem,
            this.语言ToolStripMenuItem});
            this.seniorToolStripMenuItem.Font = new System.Drawing.Font("微软雅黑", 12F);
            this.seniorToolStripMenuItem.ForeColor = System.Drawing.SystemColors.ActiveCaptionText;
            this.seniorToolStripMenuItem.Name = "seniorToolStripMenuItem";
            this.seniorToolStripMenuItem.Size = new System.Drawing.Size(54, 25);
            this.seniorToolStripMenuItem.Text = "高级";
            // 
            // logToolStripMenuItem
            // 
            this.logToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.日志等级ToolStripMenuItem,
            this.日志目录ToolStripMenuItem});
            this.logToolStripMenuItem.Name = "logToolStripMenuItem";
            this.logToolStripMenuItem.Size = new System.Drawing.Size(112, 26);
            this.logToolStripMenuItem.Text = "日志";
            // 
            // 日志等级ToolStripMenuItem
            // 
            this.日志等级ToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.关闭ToolStripMenuItem,
            this.信息ToolStripMenuItem,
            this.调试ToolStripMenuItem});
            this.日志等级ToolStripMenuItem.Name = "日志等级ToolStripMenuItem";
            this.日志等级ToolStripMenuItem.Size = new System.Drawing.Size(144, 26);
            this.日志等级ToolStripMenuItem.Text = "等级";
            // 
            // 关闭ToolStripMenuItem
            // 
            this.关闭ToolStripMenuItem.Name = "关闭ToolStripMenuItem";
            this.关闭ToolStripMenuItem.Size = new System.Drawing.Size(112, 26);
            this.关闭ToolStripMenuItem.Text = "关闭";
            this.关闭ToolStripMenuItem.Click += new System.EventHandler(this.关闭ToolStripMenuItem_Click);
            // 
            // 信息ToolStripMenuItem
            // 
            this.信息ToolStripMenuItem.Name = "信息ToolStripMenuItem";
            this.信息ToolStripMenuItem.Size = new System.Drawing.Size(112, 26);
            this.信息ToolStripMenuItem.Text = "信息";
            this.信息ToolStripMenuItem.Click += new System.EventHandler(this.信息ToolStripMenuItem_Click);
            // 
            // 调试ToolStripMenuItem
            // 
            this.调试ToolStripMenuItem.Name = "调试ToolStripMenuItem";
            this.调试ToolStripMenuItem.Size = new System.Drawing.Size(112, 26);
            this.调试ToolStripMenuItem.Text = "调试";
            this.调试ToolStripMenuItem.Click += new System.EventHandler(this.调试ToolStripMenuItem_Click);
            // 
            // 日志目录ToolStripMenuItem
            // 
            this.日志目录ToolStripMenuItem.Name = "日志目录ToolStripMenuItem";
            this.日志目录ToolStripMenuItem.Size = new System.Drawing.Size(144, 26);
            this.日志目录ToolStripMenuItem.Text = "文件目录";
            this.日志目录ToolStripMenuItem.Click += new System.EventHandler(this.日志目录ToolStripMenuItem_Click);
            // 
            // 语言ToolStripMenuItem
            // 
            this.语言ToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.中文ToolStripMenuItem,
            this.英文ToolStripMenuItem});
            this.语言ToolStripMenuItem.Name = "语言ToolStripMenuItem";
            this.语言ToolStripMenuItem.Size = new System.Drawing.Size(112, 26);
            this.语言ToolStripMenuItem.Text = "语言";
            // 
            // 中文ToolStripMenuItem
            // 
            this.中文ToolStripMenuItem.Name = "中文ToolStripMenuItem";
            this.中文ToolStripMenuItem.Size = new System.Drawing.Size(112, 26);
            this.中文ToolStripMenuItem.Text = "中文";
            this.中文ToolStripMenuItem.Click += new System.EventHandler(this.中文ToolStripMenuItem_Click);
            // 
            // 英文ToolStripMenuItem
            // 
            this.英文ToolStripMenuItem.Name = "英文ToolStripMenuItem";
            this.英文ToolStripMenuItem.Size = new System.Drawing.Size(112, 26);
            this.英文ToolStripMenuItem.Text = "英文";
            this.英文ToolStripMenuItem.Click += new System.EventHandler(this.英文ToolStripMenuItem_Click);
            // 
            // UserControlToolStripMenuItem
            // 
            this.UserControlToolStripMenuItem.AccessibleName = "UserControlMenuItem";
            this.UserControlToolStripMenuItem.Font = new System.Drawing.Font("微软雅黑", 12F);
            this.UserControlToolStripMenuItem.ForeColor = System.Drawing.SystemColors.ActiveCaptionText;
            this.UserControlToolStripMenuItem.Name = "UserControlToolStripMenuItem";
            this.UserControlToolStripMenuItem.Size = new System.Drawing.Size(86, 25);
            this.UserControlToolStripMenuItem.Text = "用户管理";
            this.UserControlToolStripMenuItem.Visible = false;
            // 
            // 工具ToolStripMenuItem
            // 
            this.工具ToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.cRCToolStripMenuItem,
            this.文件加密解密ToolStripMenuItem,
            this.自定义发送数据ToolStripMenuItem,
            this.进制转换ToolStripMenuItem,
            this.包序列号地址转换ToolStripMenuItem,
            this.hex文件合并工具ToolStripMenuItem});
            this.工具ToolStripMenuItem.Font = new System.Drawing.Font("微软雅黑", 12F);
            this.工具ToolStripMenuItem.Name = "工具ToolStripMenuItem";
            this.工具ToolStripMenuItem.Size = new System.Drawing.Size(54, 25);
            this.工具ToolStripMenuItem.Text = "工具";
            // 
            // cRCToolStripMenuItem
            // 
            this.cRCToolStripMenuItem.Name = "cRCToolStripMenuItem";
            this.cRCToolStripMenuItem.Size = new System.Drawing.Size(224, 26);
            this.cRCToolStripMenuItem.Text = "CRC";
            this.cRCToolStripMenuItem.Click += new System.EventHandler(this.cRCToolStripMenuItem_Click);
            // 
            // 文件加密解密ToolStripMenuItem
            // 
            this.文件加密解密ToolStripMenuItem.Name = "文件加密解密ToolStripMenuItem";
            this.文件加密解密ToolStripMenuItem.Size = new System.Drawing.Size(224, 26);
            this.文件加密解密ToolStripMenuItem.Text = "文件加密、解密";
            this.文件加密解密ToolStripMenuItem.Click += new System.EventHandler(this.文件加密解密ToolStripMenuItem_Click);
            // 
            // 自定义发送数据ToolStripMenuItem
            // 
            this.自定义发送数据ToolStripMenuItem.Name = "自定义发送数据ToolStripMenuItem";
            this.自定义发送数据ToolStripMenuItem.Size = new System.Drawing.Size(224, 26);
            this.自定义发送数据ToolStripMenuItem.Text = "自定义数据发送";
            this.自定义发送数据ToolStripMenuItem.Click += new System.EventHandler(this.自定义发送数据ToolStripMenuItem_Click);
            // 
            // 进制转换ToolStripMenuItem
            // 
            this.进制转换ToolStripMenuItem.Name = "进制转换ToolStripMenuItem";
            this.进制转换ToolStripMenuItem.Size = new System.Drawing.Size(224, 26);
            this.进制转换ToolStripMenuItem.Text = "ASCII转换";
            this.进制转换ToolStripMenuItem.Click += new System.EventHandler(this.进制转换ToolStripMenuItem_Click);
            // 
            // 包序列号地址转换ToolStripMenuItem
            // 
            this.包序列号地址转换ToolStripMenuItem.Name = "包序列号地址转换ToolStripMenuItem";
            this.包序列号地址转换ToolStripMenuItem.Size = new System.Drawing.Size(224, 26);
            this.包序列号地址转换ToolStripMenuItem.Text = "包序列号、地址转换";
            this.包序列号地址转换ToolStripMenuItem.Click += new System.EventHandler(this.包序列号地址转换ToolStripMenuItem_Click);
            // 
            // hex文件合并工具ToolStripMenuItem
            // 
            this.hex文件合并工具ToolStripMenuItem.Name = "hex文件合并工具ToolStripMenuItem";
            this.hex文件合并工具ToolStripMenuItem.Size = new System.Drawing.Size(224, 26);
            this.hex文件合并工具ToolStripMenuItem.Text = "Hex文件合并工具";
            this.hex文件合并工具ToolStripMenuItem.Click += new System.EventHandler(this.hex文件合并工具ToolStripMenuItem_Click);
            // 
            // toolStripStatusLabel1
            // 
            this.toolStripStatusLabel1.Name = "toolStripStatusLabel1";
            this.toolStripStatusLabel1.Size = new System.Drawing.Size(0, 23);
            // 
            // StripStatus1
            // 
            this.StripStatus1.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(238)))), ((int)(((byte)(247)))), ((int)(((byte)(252)))));
            this.StripStatus1.BeginBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(238)))), ((int)(((byte)(247)))), ((int)(((byte)(252)))));
            this.StripStatus1.EndBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(238)))), ((int)(((byte)(247)))), ((int)(((byte)(252)))));
            this.StripStatus1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripStatusLabel1,
            this.toolStripSeparator3,
            this.toolStripSeparator2,
            this.toolStripProgressBar1});
            this.StripStatus1.Location = new System.Drawing.Point(3, 965);
            this.StripStatus1.Name = "StripStatus1";
            this.StripStatus1.Size = new System.Drawing.Size(1657, 28);
            this.StripStatus1.TabIndex = 6;
            this.StripStatus1.Text = "txStatusStrip1";
            // 
            // toolStripSeparator3
            // 
            this.toolStripSeparator3.Name = "toolStripSeparator3";
            this.toolStripSeparator3.Size = new System.Drawing.Size(6, 28);
            // 
            // toolStripSeparator2
            // 
            this.toolStripSeparator2.Name = "toolStripSeparator2";
            this.toolStripSeparator2.Size = new System.Drawing.Size(6, 28);
            // 
            // toolStripProgressBar1
            // 
            this.toolStripProgressBar1.Name = "toolStripProgressBar1";
            this.toolStripProgressBar1.Size = new System.Drawing.Size(200, 22);
            // 
            // userControlTxPanel
            // 
            this.userControlTxPanel.BackBeginColor = System.Drawing.Color.FromArgb(((int)(((byte)(238)))), ((int)(((byte)(247)))), ((int)(((byte)(252)))));
            this.userControlTxPanel.BackColor = System.Drawing.Color.Transparent;
            this.userControlTxPanel.BackEndColor = System.Drawing.Color.FromArgb(((int)(((byte)(238)))), ((int)(((byte)(247)))), ((int)(((byte)(252)))));
            this.userControlTxPanel.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(238)))), ((int)(((byte)(247)))), ((int)(((byte)(252)))));
            this.userControlTxPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.userControlTxPanel.Location = new System.Drawing.Point(3, 85);
            this.userControlTxPanel.Name = "userControlTxPanel";
            this.userControlTxPanel.Size = new System.Drawing.Size(1657, 880);
            this.userControlTxPanel.TabIndex = 8;
            // 
            // MainForm
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            this.AutoScroll = true;
            this.ClientSize = new System.Drawing.Size(1663, 996);
            this.Controls.Add(this.userControlTxPanel);
            this.Controls.Add(this.StripStatus1);
            this.Controls.Add(this.txTopToolStrip);
            this.Controls.Add(this.txMenuStrip1);
            this.Font = new System.Drawing.Font("宋体", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.HelpButton = true;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Location = new System.Drawing.Point(0, 0);
            this.MaximizeBox = false;
            this.Name = "MainForm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.WindowsDefaultLocation;
            this.Text = "ISPTool";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.MainForm_FormClosing);
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.MainForm_FormClosed);
            this.Load += new System.EventHandler(this.MainForm_Load);
            this.Shown += new System.EventHandler(this.MainForm_Shown);
            this.txTopToolStrip.ResumeLayout(false);
            this.txTopToolStrip.PerformLayout();
            this.txMenuStrip1.ResumeLayout(false);
            this.txMenuStrip1.PerformLayout();
            this.StripStatus1.ResumeLayout(false);
            this.StripStatus1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #region 菜单栏&logo区
        private TX.Framework.WindowUI.Controls.TXToolStrip txTopToolStrip;
        private ToolStripButton webSiteToolStripButton;
        private ToolStripSeparator toolStripSeparator1;
        private ToolStripButton contactUsToolStripButton;
        private ToolStripMenuItem helpIStripMenuItem;
        private ToolStripMenuItem 文档ToolStripMenuItem;
        private ToolStripMenuItem 关于ToolStripMenuItem;
        private TX.Framework.WindowUI.Controls.TXMenuStrip txMenuStrip1;
        #endregion
        private ToolStripMenuItem seniorToolStripMenuItem;
        private ToolStripMenuItem logToolStripMenuItem;
        private ToolStripMenuItem 日志等级ToolStripMenuItem;
        private ToolStripMenuItem 关闭ToolStripMenuItem;
        private ToolStripMenuItem 信息ToolStripMenuItem;
        private ToolStripMenuItem 调试ToolStripMenuItem;
        private ToolStripMenuItem 日志目录ToolStripMenuItem;
        private ToolStripMenuItem toolStripMenuItem1;
        private ToolStripMenuItem UserControlToolStripMenuItem;
        private ToolStripStatusLabel toolStripStatusLabel1;
        private TX.Framework.WindowUI.Controls.TXStatusStrip StripStatus1;
        public ToolStripProgressBar toolStripProgressBar1;
        private ToolStripSeparator toolStripSeparator3;
        private ToolStripSeparator toolStripSeparator2;
        private ToolStripMenuItem 工具ToolStripMenuItem;
        private TX.Framework.WindowUI.Controls.TXPanel userControlTxPanel;
        private ToolStripMenuItem 文件加密解密ToolStripMenuItem;
        private ToolStripMenuItem 串口设置ToolStripMenuItem;
        private ToolStripMenuItem 烧录设置ToolStripMenuItem;
        private ToolStripMenuItem 帧数据结构设置ToolStripMenuItem;
        private ToolStripMenuItem 自定义发送数据ToolStripMenuItem;
        private ToolStripMenuItem cRCToolStripMenuItem;
        private ToolStripMenuItem 进制转换ToolStripMenuItem;
        private ToolStripMenuItem 包序列号地址转换ToolStripMenuItem;
        private ToolStripMenuItem iSP工具使用说明ToolStripMenuItem;
        private ToolStripMenuItem oTA开发工具使用说明ToolStripMenuItem;
        private ToolStripButton toolStripButton1;
        private ToolStripMenuItem 语言ToolStripMenuItem;
        private ToolStripMenuItem 中文ToolStripMenuItem;
        private ToolStripMenuItem 英文ToolStripMenuItem;
        private ToolStripMenuItem hex文件合并工具ToolStripMenuItem;
        /// <summary>
        /// 刷新有用串口
        /// </summary>
        /// <param name="stu">插拔设备状态<see cref="BaseLib.DEVICE_UPDATE_STATUS"/></param>
        public delegate void refreshusblesp(BaseLib.DEVICE_UPDATE_STATUS stu);

        public refreshusblesp RefreshUsableSp;

        /// <summary>
        /// 日志定时清理方法
        /// </summary>
        private void regularCleanLogFile()
        {
            var t = Task.Run(async delegate
            {
                int timeSpan = 24 * 60 * 60 * 1000;//24H清理一次
                while (true)
                {
                    Log.clearExpireLog(BaseAtt.LOG_DIR);
                    await Task.Delay(timeSpan);
                }
            });
        }
        /// <summary>
        /// 打开日志目录方法
        /// </summary>
        private void openLogDir()
        {
            if (!Directory.Exists(BaseAtt.LOG_DIR))
            {
                messageBoxShowStr(BaseLib.LOG_LEVEL.ERROR, @"日志文件夹不存在，请在高级->日志栏设定日志等级或联系运营商");
                return;
            }
            try
            {
                Process.Start(@"explorer.exe", BaseAtt.LOG_DIR);
            }
            catch (Exception ex)
            {
                messageBoxShowStr(BaseLib.LOG_LEVEL.ERROR, ex.ToString());
            }
        }

        /// <summary>
        /// 关于窗口
        /// </summary>
        private void aboutUsWin()
        {
            if (mAboutUs == null || mAboutUs.IsDisposed)
            {
                mAboutUs = new AboutUs();
                mAboutUs.Show(this);
            }
            else
            {
                mAboutUs.WindowState = FormWindowState.Normal;
            }
        }

        public void setSerialWin()
        {
            if (serialSet == null || serialSet.IsDisposed)
            {
                serialSet = new @set.SerialSet(ISPBootLoaderUserControl);
                serialSet.Show(this);
            }
            else
            {
                serialSet.WindowState = FormWindowState.Normal;
            }
        }
        public void setBurnWin()
        {
            if (userConfig.BurnTool.Equals(Const.BootLoaderTemplate.ISP_Burning))
            {
                if (ispBurnSet == null || ispBurnSet.IsDisposed)
                {
                    ispBurnSet = new @set.ISPBurnSet(ISPBootLoaderUserControl);
                    ispBurnSet.Show(this);
                }
                else
                {
                    ispBurnSet.WindowState = FormWindowState.Normal;
                }
            }
            else
            {
                if (bootLoaderBurnSet == null || bootLoaderBurnSet.IsDisposed)
                {
                    bootLoaderBurnSet = new @set.BootloaderBurnSet(ISPBootLoaderUserControl);
                    bootLoaderBurnSet.Show(this);
                }
                else
                {
                    bootLoaderBurnSet.WindowState = FormWindowState.Normal;
                }
            }
        }
        public void setFrameDataWin()
        {
            if (ISPBootLoaderUserControl.burning) return;
            if (frameDataSet == null || frameDataSet.IsDisposed)
            {
                frameDataSet = new @set.FrameDataSet(ISPBootLoaderUserControl);
                frameDataSet.Show(this);
            }
            else
            {
                frameDataSet.WindowState = FormWindowState.Normal;
            }
        }

        private void CRCWin()
        {
            if (crc == null || crc.IsDisposed)
            {
                crc = new CRC(ISPBootLoaderUserControl);
                crc.Show(this);
            }
            else
            {
                crc.WindowState = FormWindowState.Normal;
            }
        }
        private void EncryAndDecryWin()
        {
            if (encryAndDecry == null || encryAndDecry.IsDisposed)
            {
                encryAndDecry = new EncryAndDecry(ISPBootLoaderUserControl);
                encryAndDecry.Show(this);
            }
            else
            {
                encryAndDecry.WindowState = FormWindowState.Normal;
            }
        }
        private void IspCustomDataSendWin()
        {
            if (ispCustomDataSend == null || ispCustomDataSend.IsDisposed)
            {
                ispCustomDataSend = new IspCustomDataSend(ISPBootLoaderUserControl);
                ispCustomDataSend.Show(this);
            }
            else
            {
                ispCustomDataSend.WindowState = FormWindowState.Normal;
            }
        }
        private void BaseConversinWin()
        {
            if (baseConversion == null || baseConversion.IsDisposed)
            {
                baseConversion = new BaseConversion(this);
                baseConversion.Show(this);
            }
            else
            {
                baseConversion.WindowState = FormWindowState.Normal;
            }
        }
        private void PackeTranslationWin()
        {
            if (packeTranslation == null || packeTranslation.IsDisposed)
            {
                packeTranslation = new PackeTranslation(this);
                packeTranslation.Show(this);
            }
            else
            {
                packeTranslation.WindowState = FormWindowState.Normal;
            }
        }

        private void HexFileMergeWin()
        {
            if (hexFileMerge == null || hexFileMerge.IsDisposed)
            {
                hexFileMerge = new HexFileMerge(this);
                hexFileMerge.Show(this);
            }
            else
            {
                hexFileMerge.WindowState = FormWindowState.Normal;
            }
        }

        public void UserLoginWin()
        {
            if (userLogin == null || userLogin.IsDisposed)
            {
                userLogin = new UserLogin(this);
                userLogin.Show(this);
            }
            else
            {
                userLogin.WindowState = FormWindowState.Normal;
            }
        }


        /// <summary>
        /// 设置工具日志等级方法
        /// </summary>
        /// <param name="lev">日志等级,以BaseLib.LOG_LEVEL的形式传参</param>
        public void setLogLeve(BaseLib.LOG_LEVEL lev)
        {
            关闭ToolStripMenuItem.Checked = false;
            信息ToolStripMenuItem.Checked = false;
            调试ToolStripMenuItem.Checked = false;
            if (lev == BaseLib.LOG_LEVEL.OFF)
                关闭ToolStripMenuItem.Checked = true;
            else if (lev == BaseLib.LOG_LEVEL.INFO)
                信息ToolStripMenuItem.Checked = true;
            else if (lev == BaseLib.LOG_LEVEL.DEBUG)
                调试ToolStripMenuItem.Checked = true;
            BaseLib.Log.setLogeLevel(lev);
        }
        /// <summary>
        /// 显示用户控件至MainForm窗口
        /// </summary>
        /// <param name="uCtrl"></param>
        public void showUserControl(UserControl uCtrl)
        {
            userControlTxPanel.Controls.Clear();
            if (uCtrl == null || userControlTxPanel == null || userControlTxPanel.IsDisposed)
                return;
            userControlTxPanel.Controls.Add(uCtrl);
            uCtrl.Dock = DockStyle.Fill; //在窗体中填充
            uCtrl.Show(); //显示被指定的用户控件
        }

        /// <summary>
        /// 弹窗消息提示
        /// </summary>
        /// <param name="model"><see cref="BaseLib.LOG_LEVEL"/></param>
        /// <param name="str">输入要提示的信息</param>
        /// <returns></returns>
        public DialogResult messageBoxShowStr(BaseLib.LOG_LEVEL model, string str, bool isPlaySound = true)
        {
            switch (model)
            {
                case BaseLib.LOG_LEVEL.INFO:
                    {
                        return Info(BaseLib.TranslationUtile.GetLanguage("提示信息"), str,
                            BaseLib.TranslationUtile.GetLanguage("确认"),
                            BaseLib.TranslationUtile.GetLanguage("取消"));
                    }
                case BaseLib.LOG_LEVEL.WARNING:
                    {
                        return Warning(BaseLib.TranslationUtile.GetLanguage("警告信息"), str,
                            BaseLib.TranslationUtile.GetLanguage("确认"),
                            BaseLib.TranslationUtile.GetLanguage("取消"));
                    }
                case BaseLib.LOG_LEVEL.ERROR:
                    {
                        return Error(BaseLib.TranslationUtile.GetLanguage("错误提示"), str,
                            BaseLib.TranslationUtile.GetLanguage("确认"),
                            BaseLib.TranslationUtile.GetLanguage("取消"));
                    }
                case BaseLib.LOG_LEVEL.FALAT:
                    {
                        return Question(BaseLib.TranslationUtile.GetLanguage("询问信息"), str, isPlaySound,
                            BaseLib.TranslationUtile.GetLanguage("确认"),
                            BaseLib.TranslationUtile.GetLanguage("取消"));
                    }
                default: break;
            }
            return this.DialogResult;
        }
        /// <summary>
        /// 弹窗消息方法重载
        /// </summary>
        /// <param name="model"></param>
        /// <param name="str"></param>
        /// <param name="str1"></param>
        public void messageBoxShowStr(int model, string str, string str1)
        {
            if (string.IsNullOrEmpty(str)) return;
            switch (model)
            {
                case 1:
                    {
                        Info(str, str1);
                    }
                    break;
                case 2:
                    {
                        Warning(str, str1);
                    }
                    break;
                case 3:
                    {
                        Error(str, str1);
                    }
                    break;
                case 4:
                    {
                        Question(str, str1);
                    }
                    break;
            }
        }
        /// <summary>
        /// 意见反馈
        /// </summary>
        private void feedback()
        {
            var soc_link = "https://wpa1.qq.com/xxxxxxxx?_type=wpa&qidian=true";            //官方反馈链接
            var publishReleasewUrl = "";                                                           //反馈链接
            if (Tool_Field.Company == COMPANY_NAME.SOC)
            {
                publishReleasewUrl = FtpController.GetFileStr("ftp://www.vendor.example//Resources/ScAdr.cfg", 10000).Replace("\r", "").Replace("\n", "");
            }
            else if (Tool_Field.Company == COMPANY_NAME.RDS)
            {
                publishReleasewUrl = FtpController.GetFileStr("ftp://www.vendor.example//Resources/RdAdr.cfg", 10000).Replace("\r", "").Replace("\n", "");
            }
            Uri feedbackUri;
            if (publishReleasewUrl.Contains("http")
                && Uri.TryCreate(publishReleasewUrl, UriKind.Absolute, out feedbackUri)
                && (feedbackUri.Scheme == Uri.UriSchemeHttp || feedbackUri.Scheme == Uri.UriSchemeHttps))
            {
                Process.Start(feedbackUri.AbsoluteUri);
            }
        }
        /// <summary>
        /// 当窗体关闭时触发事件
        /// 判断是否退出软件
        /// true:退出
        /// false：未退出
        /// </summary>
        /// <param name="e"></param>
        /// <returns></returns>
        private bool exitApp(FormClosingEventArgs e)
        {
            if (!isRestart)
            {
                DialogResult res = Question(BaseLib.TranslationUtile.GetLanguage("询问信息"),
                      BaseLib.TranslationUtile.GetLanguage("确认退出?"), false,
                      BaseLib.TranslationUtile.GetLanguage("确认"),
                      BaseLib.TranslationUtile.GetLanguage("取消"));

                if (res == DialogResult.Cancel)
                {
                    e.Cancel = true;
                    return false;
                }
                else if (res == DialogResult.OK)
                {
                    e.Cancel = false;
                    return true;
                }
            }
            return true;
        }
        /// <summary>
        /// 状态栏信息显示
        /// </summary>
        /// <param name="str"></param>
        public void showStatusTrip(string str)
        {
            if (toolStripStatusLabel1 != null && !toolStripStatusLabel1.IsDisposed)
                toolStripStatusLabel1.Text = str;
        }
        private void UIVisibleControl(object sender, EventArgs e)
        {
            userControlTxPanel.Visible = true;
            string name = ((ToolStripMenuItem)sender).AccessibleName;
            switch (name)
            {
                case @"ispUserControl":
                    showUserControl(ISPBootLoaderUserControl);
                    break;
                case @"UserControlMenuItem":
                    showUserControl(userManagePage);
                    break;
                default:
                    break;
            }
        }
        private void initShow()
        {
            userControlTxPanel.Visible = true;
            userControlTxPanel.Controls.Clear();
            showUserControl(ISPBootLoaderUserControl);
        }
        protected override void WndProc(ref Message m)
        {
            switch (m.Msg)
            {
                case 0x400A:
                    {
                        if (null != ISPBootLoaderUserControl.ispBurn)
                            ISPBootLoaderUserControl.ispBurn.initCfgAndAutoBurn();
                    }
                    break;
                //监视USB插拔设备插拔事件
                case WM_DEVICECHANGE:
                    {
                        DEVICE_UPDATE_STATUS devUpStu = DEVICE_UPDATE_STATUS.NOTHING;
                        switch ((int)m.WParam)
                        {
                            case DBT_DEVICEARRIVAL:
                                {
                                    var devType = Marshal.ReadInt32(m.LParam, 4);
                                    Log.LOGI("New device detected, device type : " + devType);
                                    devUpStu = DEVICE_UPDATE_STATUS.ADD;
                                }
                                break;
                            case DBT_DEVICEREMOVECOMPLETE:
                                Log.LOGI("Device Removed.");
                                devUpStu = DEVICE_UPDATE_STATUS.REMOVE;
                                break;
                        }
                        RefreshUsableSp(devUpStu);
                    }
                    break;
            }
            base.WndProc(ref m);
        }
    }
}
