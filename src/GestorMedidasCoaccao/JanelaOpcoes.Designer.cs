namespace GestorMedidasCoaccao
{
    partial class JanelaOpcoes
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            botaoOK = new System.Windows.Forms.Button();
            botaoCancelar = new System.Windows.Forms.Button();
            checkIniciarComWindows = new System.Windows.Forms.CheckBox();
            checkIniciarMinimizado = new System.Windows.Forms.CheckBox();
            numeroAlertaAmareloMedidas = new System.Windows.Forms.NumericUpDown();
            numeroAlertaVermelhoMedidas = new System.Windows.Forms.NumericUpDown();
            numeroAlertaAmareloPresos = new System.Windows.Forms.NumericUpDown();
            numeroAlertaVermelhoPresos = new System.Windows.Forms.NumericUpDown();
            grupoGeral = new System.Windows.Forms.GroupBox();
            checkMinimizarParaBandeja = new System.Windows.Forms.CheckBox();
            checkFecharParaBandeja = new System.Windows.Forms.CheckBox();
            botaoEscolherFicheiroMedidas = new System.Windows.Forms.Button();
            textoFicheiroMedidas = new System.Windows.Forms.TextBox();
            botaoEscolherFicheiroPresos = new System.Windows.Forms.Button();
            textoFicheiroPresos = new System.Windows.Forms.TextBox();
            separadorGeral = new System.Windows.Forms.Label();
            separadorAlertasTipos = new System.Windows.Forms.Label();
            separadorAlertasBandeja = new System.Windows.Forms.Label();
            legendaFicheiroMedidas = new System.Windows.Forms.Label();
            legendaFicheiroPresos = new System.Windows.Forms.Label();
            grupoAlertas = new System.Windows.Forms.GroupBox();
            legendaHorasAlerta2 = new System.Windows.Forms.Label();
            legendaHorasAlerta1 = new System.Windows.Forms.Label();
            legendaAlertaVermelho2Medidas = new System.Windows.Forms.Label();
            numeroHorasAlerta = new System.Windows.Forms.NumericUpDown();
            legendaAlertaVermelho1Medidas = new System.Windows.Forms.Label();
            legendaAlertaAmarelo2Medidas = new System.Windows.Forms.Label();
            legendaAlertaAmarelo1Medidas = new System.Windows.Forms.Label();
            legendaAlertaVermelho2Presos = new System.Windows.Forms.Label();
            legendaAlertaVermelho1Presos = new System.Windows.Forms.Label();
            legendaAlertaAmarelo2Presos = new System.Windows.Forms.Label();
            legendaAlertaAmarelo1Presos = new System.Windows.Forms.Label();
            grupoFeriados = new System.Windows.Forms.GroupBox();
            checkIncluirSextaFeiraSanta = new System.Windows.Forms.CheckBox();
            botaoReporFeriados = new System.Windows.Forms.Button();
            checkIncluirCorpoDeus = new System.Windows.Forms.CheckBox();
            checkIncluirCarnaval = new System.Windows.Forms.CheckBox();
            checkIncluirPascoa = new System.Windows.Forms.CheckBox();
            legendaFeriadosMoveis = new System.Windows.Forms.Label();
            legendaFeriadosFixos = new System.Windows.Forms.Label();
            calendarioFeriados = new CalendarioFeriados();
            dialogoFicheiro = new System.Windows.Forms.OpenFileDialog();
            grupoSobre = new System.Windows.Forms.GroupBox();
            imagemIcone = new System.Windows.Forms.PictureBox();
            legendaLigacaoSite = new System.Windows.Forms.LinkLabel();
            legendaDisponivel = new System.Windows.Forms.Label();
            legendaAutor = new System.Windows.Forms.Label();
            legendaVersao = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)numeroAlertaAmareloMedidas).BeginInit();
            ((System.ComponentModel.ISupportInitialize)numeroAlertaVermelhoMedidas).BeginInit();
            ((System.ComponentModel.ISupportInitialize)numeroAlertaAmareloPresos).BeginInit();
            ((System.ComponentModel.ISupportInitialize)numeroAlertaVermelhoPresos).BeginInit();
            grupoGeral.SuspendLayout();
            grupoAlertas.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)numeroHorasAlerta).BeginInit();
            grupoFeriados.SuspendLayout();
            grupoSobre.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)imagemIcone).BeginInit();
            SuspendLayout();
            // 
            // botaoOK
            // 
            botaoOK.Location = new System.Drawing.Point(193, 610);
            botaoOK.Margin = new System.Windows.Forms.Padding(2);
            botaoOK.Name = "botaoOK";
            botaoOK.Size = new System.Drawing.Size(107, 29);
            botaoOK.TabIndex = 4;
            botaoOK.Text = "OK";
            botaoOK.UseVisualStyleBackColor = true;
            botaoOK.Click += BotaoOK_Click;
            // 
            // botaoCancelar
            // 
            botaoCancelar.Location = new System.Drawing.Point(304, 610);
            botaoCancelar.Margin = new System.Windows.Forms.Padding(2);
            botaoCancelar.Name = "botaoCancelar";
            botaoCancelar.Size = new System.Drawing.Size(106, 29);
            botaoCancelar.TabIndex = 5;
            botaoCancelar.Text = "Cancelar";
            botaoCancelar.UseVisualStyleBackColor = true;
            botaoCancelar.Click += BotaoCancelar_Click;
            // 
            // checkIniciarComWindows
            // 
            checkIniciarComWindows.AutoSize = true;
            checkIniciarComWindows.Location = new System.Drawing.Point(4, 24);
            checkIniciarComWindows.Margin = new System.Windows.Forms.Padding(2);
            checkIniciarComWindows.Name = "checkIniciarComWindows";
            checkIniciarComWindows.Size = new System.Drawing.Size(133, 17);
            checkIniciarComWindows.TabIndex = 0;
            checkIniciarComWindows.Text = "Iniciar com o Windows";
            checkIniciarComWindows.UseVisualStyleBackColor = true;
            // 
            // checkIniciarMinimizado
            // 
            checkIniciarMinimizado.AutoSize = true;
            checkIniciarMinimizado.Location = new System.Drawing.Point(4, 46);
            checkIniciarMinimizado.Margin = new System.Windows.Forms.Padding(2);
            checkIniciarMinimizado.Name = "checkIniciarMinimizado";
            checkIniciarMinimizado.Size = new System.Drawing.Size(109, 17);
            checkIniciarMinimizado.TabIndex = 1;
            checkIniciarMinimizado.Text = "Iniciar Minimizado";
            checkIniciarMinimizado.UseVisualStyleBackColor = true;
            // 
            // numeroAlertaAmareloMedidas
            // 
            numeroAlertaAmareloMedidas.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            numeroAlertaAmareloMedidas.Location = new System.Drawing.Point(268, 20);
            numeroAlertaAmareloMedidas.Margin = new System.Windows.Forms.Padding(2);
            numeroAlertaAmareloMedidas.Name = "numeroAlertaAmareloMedidas";
            numeroAlertaAmareloMedidas.Size = new System.Drawing.Size(50, 20);
            numeroAlertaAmareloMedidas.TabIndex = 0;
            numeroAlertaAmareloMedidas.ValueChanged += NumeroAlertaAmarelo_ValueChanged;
            // 
            // numeroAlertaVermelhoMedidas
            // 
            numeroAlertaVermelhoMedidas.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            numeroAlertaVermelhoMedidas.Location = new System.Drawing.Point(268, 40);
            numeroAlertaVermelhoMedidas.Margin = new System.Windows.Forms.Padding(2);
            numeroAlertaVermelhoMedidas.Name = "numeroAlertaVermelhoMedidas";
            numeroAlertaVermelhoMedidas.Size = new System.Drawing.Size(50, 20);
            numeroAlertaVermelhoMedidas.TabIndex = 1;
            // 
            // numeroAlertaAmareloPresos
            // 
            numeroAlertaAmareloPresos.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            numeroAlertaAmareloPresos.Location = new System.Drawing.Point(268, 70);
            numeroAlertaAmareloPresos.Margin = new System.Windows.Forms.Padding(2);
            numeroAlertaAmareloPresos.Name = "numeroAlertaAmareloPresos";
            numeroAlertaAmareloPresos.Size = new System.Drawing.Size(50, 20);
            numeroAlertaAmareloPresos.TabIndex = 3;
            numeroAlertaAmareloPresos.ValueChanged += NumeroAlertaAmarelo_ValueChanged;
            // 
            // numeroAlertaVermelhoPresos
            // 
            numeroAlertaVermelhoPresos.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            numeroAlertaVermelhoPresos.Location = new System.Drawing.Point(268, 90);
            numeroAlertaVermelhoPresos.Margin = new System.Windows.Forms.Padding(2);
            numeroAlertaVermelhoPresos.Name = "numeroAlertaVermelhoPresos";
            numeroAlertaVermelhoPresos.Size = new System.Drawing.Size(50, 20);
            numeroAlertaVermelhoPresos.TabIndex = 4;
            // 
            // grupoGeral
            // 
            grupoGeral.Controls.Add(checkMinimizarParaBandeja);
            grupoGeral.Controls.Add(checkFecharParaBandeja);
            grupoGeral.Controls.Add(botaoEscolherFicheiroMedidas);
            grupoGeral.Controls.Add(textoFicheiroMedidas);
            grupoGeral.Controls.Add(botaoEscolherFicheiroPresos);
            grupoGeral.Controls.Add(textoFicheiroPresos);
            grupoGeral.Controls.Add(separadorGeral);
            grupoGeral.Controls.Add(legendaFicheiroMedidas);
            grupoGeral.Controls.Add(legendaFicheiroPresos);
            grupoGeral.Controls.Add(checkIniciarComWindows);
            grupoGeral.Controls.Add(checkIniciarMinimizado);
            grupoGeral.Location = new System.Drawing.Point(9, 10);
            grupoGeral.Margin = new System.Windows.Forms.Padding(2);
            grupoGeral.Name = "grupoGeral";
            grupoGeral.Padding = new System.Windows.Forms.Padding(2);
            grupoGeral.Size = new System.Drawing.Size(400, 163);
            grupoGeral.TabIndex = 0;
            grupoGeral.TabStop = false;
            grupoGeral.Text = "Geral";
            // 
            // checkMinimizarParaBandeja
            // 
            checkMinimizarParaBandeja.AutoSize = true;
            checkMinimizarParaBandeja.Location = new System.Drawing.Point(184, 24);
            checkMinimizarParaBandeja.Name = "checkMinimizarParaBandeja";
            checkMinimizarParaBandeja.Size = new System.Drawing.Size(134, 17);
            checkMinimizarParaBandeja.TabIndex = 2;
            checkMinimizarParaBandeja.Text = "Minimizar para bandeja";
            checkMinimizarParaBandeja.UseVisualStyleBackColor = true;
            // 
            // checkFecharParaBandeja
            // 
            checkFecharParaBandeja.AutoSize = true;
            checkFecharParaBandeja.Location = new System.Drawing.Point(184, 46);
            checkFecharParaBandeja.Name = "checkFecharParaBandeja";
            checkFecharParaBandeja.Size = new System.Drawing.Size(124, 17);
            checkFecharParaBandeja.TabIndex = 3;
            checkFecharParaBandeja.Text = "Fechar para bandeja";
            checkFecharParaBandeja.UseVisualStyleBackColor = true;
            // 
            // botaoEscolherFicheiroMedidas
            // 
            botaoEscolherFicheiroMedidas.Location = new System.Drawing.Point(295, 92);
            botaoEscolherFicheiroMedidas.Margin = new System.Windows.Forms.Padding(2);
            botaoEscolherFicheiroMedidas.Name = "botaoEscolherFicheiroMedidas";
            botaoEscolherFicheiroMedidas.Size = new System.Drawing.Size(101, 20);
            botaoEscolherFicheiroMedidas.TabIndex = 5;
            botaoEscolherFicheiroMedidas.Tag = "0";
            botaoEscolherFicheiroMedidas.Text = "Escolher...";
            botaoEscolherFicheiroMedidas.UseVisualStyleBackColor = true;
            botaoEscolherFicheiroMedidas.Click += BotaoEscolherFicheiro_Click;
            // 
            // textoFicheiroMedidas
            // 
            textoFicheiroMedidas.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            textoFicheiroMedidas.Location = new System.Drawing.Point(4, 93);
            textoFicheiroMedidas.Margin = new System.Windows.Forms.Padding(2);
            textoFicheiroMedidas.Name = "textoFicheiroMedidas";
            textoFicheiroMedidas.Size = new System.Drawing.Size(287, 20);
            textoFicheiroMedidas.TabIndex = 4;
            // 
            // botaoEscolherFicheiroPresos
            // 
            botaoEscolherFicheiroPresos.Location = new System.Drawing.Point(295, 134);
            botaoEscolherFicheiroPresos.Margin = new System.Windows.Forms.Padding(2);
            botaoEscolherFicheiroPresos.Name = "botaoEscolherFicheiroPresos";
            botaoEscolherFicheiroPresos.Size = new System.Drawing.Size(101, 20);
            botaoEscolherFicheiroPresos.TabIndex = 8;
            botaoEscolherFicheiroPresos.Tag = "1";
            botaoEscolherFicheiroPresos.Text = "Escolher...";
            botaoEscolherFicheiroPresos.UseVisualStyleBackColor = true;
            botaoEscolherFicheiroPresos.Click += BotaoEscolherFicheiro_Click;
            // 
            // textoFicheiroPresos
            // 
            textoFicheiroPresos.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            textoFicheiroPresos.Location = new System.Drawing.Point(4, 135);
            textoFicheiroPresos.Margin = new System.Windows.Forms.Padding(2);
            textoFicheiroPresos.Name = "textoFicheiroPresos";
            textoFicheiroPresos.Size = new System.Drawing.Size(287, 20);
            textoFicheiroPresos.TabIndex = 7;
            // 
            // separadorGeral
            // 
            separadorGeral.BorderStyle = System.Windows.Forms.BorderStyle.None;
            separadorGeral.BackColor = System.Drawing.SystemColors.ControlDark;
            separadorGeral.Location = new System.Drawing.Point(4, 69);
            separadorGeral.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            separadorGeral.Name = "separadorGeral";
            separadorGeral.Size = new System.Drawing.Size(392, 1);
            separadorGeral.TabIndex = 5;
            // 
            // separadorAlertasTipos
            // 
            separadorAlertasTipos.BorderStyle = System.Windows.Forms.BorderStyle.None;
            separadorAlertasTipos.BackColor = System.Drawing.SystemColors.ControlDark;
            separadorAlertasTipos.Location = new System.Drawing.Point(4, 58);
            separadorAlertasTipos.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            separadorAlertasTipos.Name = "separadorAlertasTipos";
            separadorAlertasTipos.Size = new System.Drawing.Size(392, 1);
            separadorAlertasTipos.TabIndex = 10;
            // 
            // separadorAlertasBandeja
            // 
            separadorAlertasBandeja.BorderStyle = System.Windows.Forms.BorderStyle.None;
            separadorAlertasBandeja.BackColor = System.Drawing.SystemColors.ControlDark;
            separadorAlertasBandeja.Location = new System.Drawing.Point(4, 108);
            separadorAlertasBandeja.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            separadorAlertasBandeja.Name = "separadorAlertasBandeja";
            separadorAlertasBandeja.Size = new System.Drawing.Size(392, 1);
            separadorAlertasBandeja.TabIndex = 11;
            // 
            // legendaFicheiroMedidas
            // 
            legendaFicheiroMedidas.AutoSize = true;
            legendaFicheiroMedidas.Location = new System.Drawing.Point(2, 75);
            legendaFicheiroMedidas.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            legendaFicheiroMedidas.Name = "legendaFicheiroMedidas";
            legendaFicheiroMedidas.Size = new System.Drawing.Size(286, 13);
            legendaFicheiroMedidas.TabIndex = 4;
            legendaFicheiroMedidas.Text = "Localização do ficheiro que contém as medidas coactivas:";
            // 
            // legendaFicheiroPresos
            // 
            legendaFicheiroPresos.AutoSize = true;
            legendaFicheiroPresos.Location = new System.Drawing.Point(2, 117);
            legendaFicheiroPresos.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            legendaFicheiroPresos.Name = "legendaFicheiroPresos";
            legendaFicheiroPresos.Size = new System.Drawing.Size(286, 13);
            legendaFicheiroPresos.TabIndex = 6;
            legendaFicheiroPresos.Text = "Localização do ficheiro que contém os presos:";
            // 
            // grupoAlertas
            // 
            grupoAlertas.Controls.Add(separadorAlertasTipos);
            grupoAlertas.Controls.Add(separadorAlertasBandeja);
            grupoAlertas.Controls.Add(legendaHorasAlerta2);
            grupoAlertas.Controls.Add(legendaHorasAlerta1);
            grupoAlertas.Controls.Add(legendaAlertaVermelho2Medidas);
            grupoAlertas.Controls.Add(numeroHorasAlerta);
            grupoAlertas.Controls.Add(legendaAlertaVermelho1Medidas);
            grupoAlertas.Controls.Add(numeroAlertaVermelhoMedidas);
            grupoAlertas.Controls.Add(legendaAlertaAmarelo2Medidas);
            grupoAlertas.Controls.Add(legendaAlertaAmarelo1Medidas);
            grupoAlertas.Controls.Add(numeroAlertaAmareloMedidas);
            grupoAlertas.Controls.Add(legendaAlertaVermelho2Presos);
            grupoAlertas.Controls.Add(legendaAlertaVermelho1Presos);
            grupoAlertas.Controls.Add(numeroAlertaVermelhoPresos);
            grupoAlertas.Controls.Add(legendaAlertaAmarelo2Presos);
            grupoAlertas.Controls.Add(legendaAlertaAmarelo1Presos);
            grupoAlertas.Controls.Add(numeroAlertaAmareloPresos);
            grupoAlertas.Location = new System.Drawing.Point(9, 177);
            grupoAlertas.Margin = new System.Windows.Forms.Padding(2);
            grupoAlertas.Name = "grupoAlertas";
            grupoAlertas.Padding = new System.Windows.Forms.Padding(2);
            grupoAlertas.Size = new System.Drawing.Size(400, 146);
            grupoAlertas.TabIndex = 1;
            grupoAlertas.TabStop = false;
            grupoAlertas.Text = "Alertas";
            // 
            // legendaHorasAlerta2
            // 
            legendaHorasAlerta2.AutoSize = true;
            legendaHorasAlerta2.Location = new System.Drawing.Point(263, 119);
            legendaHorasAlerta2.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            legendaHorasAlerta2.Name = "legendaHorasAlerta2";
            legendaHorasAlerta2.Size = new System.Drawing.Size(42, 13);
            legendaHorasAlerta2.TabIndex = 12;
            legendaHorasAlerta2.Text = "hora(s).";
            // 
            // legendaHorasAlerta1
            // 
            legendaHorasAlerta1.AutoSize = true;
            legendaHorasAlerta1.Location = new System.Drawing.Point(4, 119);
            legendaHorasAlerta1.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            legendaHorasAlerta1.Name = "legendaHorasAlerta1";
            legendaHorasAlerta1.Size = new System.Drawing.Size(201, 13);
            legendaHorasAlerta1.TabIndex = 11;
            legendaHorasAlerta1.Text = "Voltar a mostrar alerta na bandeja a cada";
            // 
            // legendaAlertaVermelho2Medidas
            // 
            legendaAlertaVermelho2Medidas.AutoSize = true;
            legendaAlertaVermelho2Medidas.Location = new System.Drawing.Point(322, 42);
            legendaAlertaVermelho2Medidas.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            legendaAlertaVermelho2Medidas.Name = "legendaAlertaVermelho2Medidas";
            legendaAlertaVermelho2Medidas.Size = new System.Drawing.Size(35, 13);
            legendaAlertaVermelho2Medidas.TabIndex = 9;
            legendaAlertaVermelho2Medidas.Text = "dia(s).";
            // 
            // numeroHorasAlerta
            // 
            numeroHorasAlerta.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            numeroHorasAlerta.Location = new System.Drawing.Point(209, 118);
            numeroHorasAlerta.Margin = new System.Windows.Forms.Padding(2);
            numeroHorasAlerta.Name = "numeroHorasAlerta";
            numeroHorasAlerta.Size = new System.Drawing.Size(50, 20);
            numeroHorasAlerta.TabIndex = 5;
            // 
            // legendaAlertaVermelho1Medidas
            // 
            legendaAlertaVermelho1Medidas.AutoSize = true;
            legendaAlertaVermelho1Medidas.Location = new System.Drawing.Point(4, 42);
            legendaAlertaVermelho1Medidas.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            legendaAlertaVermelho1Medidas.Name = "legendaAlertaVermelho1Medidas";
            legendaAlertaVermelho1Medidas.Size = new System.Drawing.Size(297, 13);
            legendaAlertaVermelho1Medidas.TabIndex = 8;
            legendaAlertaVermelho1Medidas.Text = "Alerta urgente quando a medida/revisão terminar em menos de";
            // 
            // legendaAlertaAmarelo2Medidas
            // 
            legendaAlertaAmarelo2Medidas.AutoSize = true;
            legendaAlertaAmarelo2Medidas.Location = new System.Drawing.Point(322, 22);
            legendaAlertaAmarelo2Medidas.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            legendaAlertaAmarelo2Medidas.Name = "legendaAlertaAmarelo2Medidas";
            legendaAlertaAmarelo2Medidas.Size = new System.Drawing.Size(35, 13);
            legendaAlertaAmarelo2Medidas.TabIndex = 6;
            legendaAlertaAmarelo2Medidas.Text = "dia(s).";
            // 
            // legendaAlertaAmarelo1Medidas
            // 
            legendaAlertaAmarelo1Medidas.AutoSize = true;
            legendaAlertaAmarelo1Medidas.Location = new System.Drawing.Point(4, 21);
            legendaAlertaAmarelo1Medidas.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            legendaAlertaAmarelo1Medidas.Name = "legendaAlertaAmarelo1Medidas";
            legendaAlertaAmarelo1Medidas.Size = new System.Drawing.Size(260, 13);
            legendaAlertaAmarelo1Medidas.TabIndex = 5;
            legendaAlertaAmarelo1Medidas.Text = "Avisar quando a medida/revisão terminar em menos de";
            // 
            // legendaAlertaVermelho2Presos
            // 
            legendaAlertaVermelho2Presos.AutoSize = true;
            legendaAlertaVermelho2Presos.Location = new System.Drawing.Point(322, 92);
            legendaAlertaVermelho2Presos.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            legendaAlertaVermelho2Presos.Name = "legendaAlertaVermelho2Presos";
            legendaAlertaVermelho2Presos.Size = new System.Drawing.Size(35, 13);
            legendaAlertaVermelho2Presos.TabIndex = 9;
            legendaAlertaVermelho2Presos.Text = "dia(s).";
            // 
            // legendaAlertaVermelho1Presos
            // 
            legendaAlertaVermelho1Presos.AutoSize = true;
            legendaAlertaVermelho1Presos.Location = new System.Drawing.Point(4, 92);
            legendaAlertaVermelho1Presos.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            legendaAlertaVermelho1Presos.Name = "legendaAlertaVermelho1Presos";
            legendaAlertaVermelho1Presos.Size = new System.Drawing.Size(297, 13);
            legendaAlertaVermelho1Presos.TabIndex = 8;
            legendaAlertaVermelho1Presos.Text = "Alerta urgente quando a libertação ocorrer em menos de";
            // 
            // legendaAlertaAmarelo2Presos
            // 
            legendaAlertaAmarelo2Presos.AutoSize = true;
            legendaAlertaAmarelo2Presos.Location = new System.Drawing.Point(322, 72);
            legendaAlertaAmarelo2Presos.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            legendaAlertaAmarelo2Presos.Name = "legendaAlertaAmarelo2Presos";
            legendaAlertaAmarelo2Presos.Size = new System.Drawing.Size(35, 13);
            legendaAlertaAmarelo2Presos.TabIndex = 6;
            legendaAlertaAmarelo2Presos.Text = "dia(s).";
            // 
            // legendaAlertaAmarelo1Presos
            // 
            legendaAlertaAmarelo1Presos.AutoSize = true;
            legendaAlertaAmarelo1Presos.Location = new System.Drawing.Point(4, 71);
            legendaAlertaAmarelo1Presos.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            legendaAlertaAmarelo1Presos.Name = "legendaAlertaAmarelo1Presos";
            legendaAlertaAmarelo1Presos.Size = new System.Drawing.Size(260, 13);
            legendaAlertaAmarelo1Presos.TabIndex = 5;
            legendaAlertaAmarelo1Presos.Text = "Avisar quando a libertação ocorrer em menos de";
            // 
            // grupoFeriados
            // 
            grupoFeriados.Controls.Add(checkIncluirSextaFeiraSanta);
            grupoFeriados.Controls.Add(botaoReporFeriados);
            grupoFeriados.Controls.Add(checkIncluirCorpoDeus);
            grupoFeriados.Controls.Add(checkIncluirCarnaval);
            grupoFeriados.Controls.Add(checkIncluirPascoa);
            grupoFeriados.Controls.Add(legendaFeriadosMoveis);
            grupoFeriados.Controls.Add(legendaFeriadosFixos);
            grupoFeriados.Controls.Add(calendarioFeriados);
            grupoFeriados.Location = new System.Drawing.Point(9, 327);
            grupoFeriados.Margin = new System.Windows.Forms.Padding(2);
            grupoFeriados.Name = "grupoFeriados";
            grupoFeriados.Padding = new System.Windows.Forms.Padding(2);
            grupoFeriados.Size = new System.Drawing.Size(400, 190);
            grupoFeriados.TabIndex = 2;
            grupoFeriados.TabStop = false;
            grupoFeriados.Text = "Feriados";
            // 
            // checkIncluirSextaFeiraSanta
            // 
            checkIncluirSextaFeiraSanta.AutoSize = true;
            checkIncluirSextaFeiraSanta.Location = new System.Drawing.Point(242, 117);
            checkIncluirSextaFeiraSanta.Name = "checkIncluirSextaFeiraSanta";
            checkIncluirSextaFeiraSanta.Size = new System.Drawing.Size(141, 17);
            checkIncluirSextaFeiraSanta.TabIndex = 4;
            checkIncluirSextaFeiraSanta.Text = "Incluir Sexta-Feira Santa";
            checkIncluirSextaFeiraSanta.UseVisualStyleBackColor = true;
            // 
            // botaoReporFeriados
            // 
            botaoReporFeriados.Location = new System.Drawing.Point(242, 153);
            botaoReporFeriados.Name = "botaoReporFeriados";
            botaoReporFeriados.Size = new System.Drawing.Size(143, 23);
            botaoReporFeriados.TabIndex = 5;
            botaoReporFeriados.Text = "Repor Feriados";
            botaoReporFeriados.UseVisualStyleBackColor = true;
            botaoReporFeriados.Click += BotaoReporFeriados_Click;
            // 
            // checkIncluirCorpoDeus
            // 
            checkIncluirCorpoDeus.AutoSize = true;
            checkIncluirCorpoDeus.Location = new System.Drawing.Point(242, 94);
            checkIncluirCorpoDeus.Name = "checkIncluirCorpoDeus";
            checkIncluirCorpoDeus.Size = new System.Drawing.Size(128, 17);
            checkIncluirCorpoDeus.TabIndex = 3;
            checkIncluirCorpoDeus.Text = "Incluir Corpo de Deus";
            checkIncluirCorpoDeus.UseVisualStyleBackColor = true;
            // 
            // checkIncluirCarnaval
            // 
            checkIncluirCarnaval.AutoSize = true;
            checkIncluirCarnaval.Location = new System.Drawing.Point(242, 71);
            checkIncluirCarnaval.Name = "checkIncluirCarnaval";
            checkIncluirCarnaval.Size = new System.Drawing.Size(99, 17);
            checkIncluirCarnaval.TabIndex = 2;
            checkIncluirCarnaval.Text = "Incluir Carnaval";
            checkIncluirCarnaval.UseVisualStyleBackColor = true;
            // 
            // checkIncluirPascoa
            // 
            checkIncluirPascoa.AutoSize = true;
            checkIncluirPascoa.Location = new System.Drawing.Point(242, 48);
            checkIncluirPascoa.Name = "checkIncluirPascoa";
            checkIncluirPascoa.Size = new System.Drawing.Size(93, 17);
            checkIncluirPascoa.TabIndex = 1;
            checkIncluirPascoa.Text = "Incluir Páscoa";
            checkIncluirPascoa.UseVisualStyleBackColor = true;
            // 
            // legendaFeriadosMoveis
            // 
            legendaFeriadosMoveis.AutoSize = true;
            legendaFeriadosMoveis.Location = new System.Drawing.Point(239, 19);
            legendaFeriadosMoveis.Name = "legendaFeriadosMoveis";
            legendaFeriadosMoveis.Size = new System.Drawing.Size(86, 13);
            legendaFeriadosMoveis.TabIndex = 5;
            legendaFeriadosMoveis.Text = "Feriados móveis:";
            // 
            // legendaFeriadosFixos
            // 
            legendaFeriadosFixos.AutoSize = true;
            legendaFeriadosFixos.Location = new System.Drawing.Point(5, 18);
            legendaFeriadosFixos.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            legendaFeriadosFixos.Name = "legendaFeriadosFixos";
            legendaFeriadosFixos.Size = new System.Drawing.Size(121, 13);
            legendaFeriadosFixos.TabIndex = 3;
            legendaFeriadosFixos.Text = "Feriados fixos (a negrito):";
            // 
            // calendarioFeriados
            // 
            calendarioFeriados.Location = new System.Drawing.Point(8, 24);
            calendarioFeriados.MaxDate = new System.DateTime(2024, 12, 31, 0, 0, 0, 0);
            calendarioFeriados.MaxSelectionCount = 1;
            calendarioFeriados.MinDate = new System.DateTime(2024, 1, 1, 0, 0, 0, 0);
            calendarioFeriados.Name = "calendarioFeriados";
            calendarioFeriados.ShowToday = false;
            calendarioFeriados.ShowTodayCircle = false;
            calendarioFeriados.TabIndex = 0;
            calendarioFeriados.DateSelected += CalendarioFeriados_DateSelected;
            // 
            // dialogoFicheiro
            // 
            dialogoFicheiro.CheckFileExists = false;
            dialogoFicheiro.DefaultExt = "csv";
            dialogoFicheiro.FileName = "medidas.csv";
            dialogoFicheiro.Filter = "Ficheiros CSV|*.csv";
            dialogoFicheiro.RestoreDirectory = true;
            dialogoFicheiro.Title = "Escolher ficheiro que contém medidas de coacção";
            // 
            // grupoSobre
            // 
            grupoSobre.Controls.Add(imagemIcone);
            grupoSobre.Controls.Add(legendaLigacaoSite);
            grupoSobre.Controls.Add(legendaDisponivel);
            grupoSobre.Controls.Add(legendaAutor);
            grupoSobre.Controls.Add(legendaVersao);
            grupoSobre.Location = new System.Drawing.Point(9, 524);
            grupoSobre.Margin = new System.Windows.Forms.Padding(2);
            grupoSobre.Name = "grupoSobre";
            grupoSobre.Padding = new System.Windows.Forms.Padding(2);
            grupoSobre.Size = new System.Drawing.Size(400, 82);
            grupoSobre.TabIndex = 3;
            grupoSobre.TabStop = false;
            grupoSobre.Text = "Sobre";
            // 
            // imagemIcone
            // 
            imagemIcone.Location = new System.Drawing.Point(329, 12);
            imagemIcone.Margin = new System.Windows.Forms.Padding(2);
            imagemIcone.Name = "imagemIcone";
            imagemIcone.Size = new System.Drawing.Size(64, 64);
            imagemIcone.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            imagemIcone.TabIndex = 4;
            imagemIcone.TabStop = false;
            // 
            // legendaLigacaoSite
            // 
            legendaLigacaoSite.AutoSize = true;
            legendaLigacaoSite.Location = new System.Drawing.Point(74, 58);
            legendaLigacaoSite.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            legendaLigacaoSite.Name = "legendaLigacaoSite";
            legendaLigacaoSite.Size = new System.Drawing.Size(162, 13);
            legendaLigacaoSite.TabIndex = 0;
            legendaLigacaoSite.TabStop = true;
            legendaLigacaoSite.Text = "https://apps.example/";
            legendaLigacaoSite.LinkClicked += LegendaLigacaoSite_LinkClicked;
            // 
            // legendaDisponivel
            // 
            legendaDisponivel.AutoSize = true;
            legendaDisponivel.Location = new System.Drawing.Point(4, 58);
            legendaDisponivel.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            legendaDisponivel.Name = "legendaDisponivel";
            legendaDisponivel.Size = new System.Drawing.Size(75, 13);
            legendaDisponivel.TabIndex = 2;
            legendaDisponivel.Text = "Disponível em";
            // 
            // legendaAutor
            // 
            legendaAutor.AutoSize = true;
            legendaAutor.Location = new System.Drawing.Point(4, 38);
            legendaAutor.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            legendaAutor.Name = "legendaAutor";
            legendaAutor.Size = new System.Drawing.Size(152, 13);
            legendaAutor.TabIndex = 1;
            legendaAutor.Text = "Desenvolvido por Nuno Exemplo";
            // 
            // legendaVersao
            // 
            legendaVersao.AutoSize = true;
            legendaVersao.Location = new System.Drawing.Point(4, 18);
            legendaVersao.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            legendaVersao.Name = "legendaVersao";
            legendaVersao.Size = new System.Drawing.Size(182, 13);
            legendaVersao.TabIndex = 0;
            legendaVersao.Text = "Gestor de Arguidos v2.1.0";
            // 
            // JanelaOpcoes
            // 
            AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            ClientSize = new System.Drawing.Size(418, 647);
            Controls.Add(grupoSobre);
            Controls.Add(grupoFeriados);
            Controls.Add(grupoAlertas);
            Controls.Add(grupoGeral);
            Controls.Add(botaoCancelar);
            Controls.Add(botaoOK);
            FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            Margin = new System.Windows.Forms.Padding(2);
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "JanelaOpcoes";
            ShowIcon = false;
            ShowInTaskbar = false;
            SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
            Text = "Opções";
            ((System.ComponentModel.ISupportInitialize)numeroAlertaAmareloMedidas).EndInit();
            ((System.ComponentModel.ISupportInitialize)numeroAlertaVermelhoMedidas).EndInit();
            ((System.ComponentModel.ISupportInitialize)numeroAlertaAmareloPresos).EndInit();
            ((System.ComponentModel.ISupportInitialize)numeroAlertaVermelhoPresos).EndInit();
            grupoGeral.ResumeLayout(false);
            grupoGeral.PerformLayout();
            grupoAlertas.ResumeLayout(false);
            grupoAlertas.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)numeroHorasAlerta).EndInit();
            grupoFeriados.ResumeLayout(false);
            grupoFeriados.PerformLayout();
            grupoSobre.ResumeLayout(false);
            grupoSobre.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)imagemIcone).EndInit();
            ResumeLayout(false);
        }

        #endregion
        private System.Windows.Forms.Button botaoOK;
        private System.Windows.Forms.Button botaoCancelar;
        private System.Windows.Forms.CheckBox checkIniciarComWindows;
        private System.Windows.Forms.CheckBox checkIniciarMinimizado;
        private System.Windows.Forms.NumericUpDown numeroAlertaAmareloMedidas;
        private System.Windows.Forms.NumericUpDown numeroAlertaVermelhoMedidas;
        private System.Windows.Forms.NumericUpDown numeroAlertaAmareloPresos;
        private System.Windows.Forms.NumericUpDown numeroAlertaVermelhoPresos;
        private System.Windows.Forms.GroupBox grupoGeral;
        private System.Windows.Forms.GroupBox grupoAlertas;
        private System.Windows.Forms.Label legendaAlertaVermelho2Medidas;
        private System.Windows.Forms.Label legendaAlertaVermelho1Medidas;
        private System.Windows.Forms.Label legendaAlertaAmarelo2Medidas;
        private System.Windows.Forms.Label legendaAlertaAmarelo1Medidas;
        private System.Windows.Forms.Label legendaAlertaVermelho2Presos;
        private System.Windows.Forms.Label legendaAlertaVermelho1Presos;
        private System.Windows.Forms.Label legendaAlertaAmarelo2Presos;
        private System.Windows.Forms.Label legendaAlertaAmarelo1Presos;
        private System.Windows.Forms.GroupBox grupoFeriados;
        private System.Windows.Forms.Label separadorGeral;
        private System.Windows.Forms.Label separadorAlertasTipos;
        private System.Windows.Forms.Label separadorAlertasBandeja;
        private System.Windows.Forms.Label legendaFicheiroMedidas;
        private System.Windows.Forms.Label legendaFicheiroPresos;
        private System.Windows.Forms.OpenFileDialog dialogoFicheiro;
        private System.Windows.Forms.Button botaoEscolherFicheiroMedidas;
        private System.Windows.Forms.TextBox textoFicheiroMedidas;
        private System.Windows.Forms.Button botaoEscolherFicheiroPresos;
        private System.Windows.Forms.TextBox textoFicheiroPresos;
        private System.Windows.Forms.Label legendaFeriadosFixos;
        private System.Windows.Forms.Label legendaHorasAlerta2;
        private System.Windows.Forms.Label legendaHorasAlerta1;
        private System.Windows.Forms.NumericUpDown numeroHorasAlerta;
        private System.Windows.Forms.GroupBox grupoSobre;
        private System.Windows.Forms.LinkLabel legendaLigacaoSite;
        private System.Windows.Forms.Label legendaDisponivel;
        private System.Windows.Forms.Label legendaAutor;
        private System.Windows.Forms.Label legendaVersao;
        private System.Windows.Forms.PictureBox imagemIcone;
        private System.Windows.Forms.Button botaoReporFeriados;
        private System.Windows.Forms.CheckBox checkIncluirCorpoDeus;
        private System.Windows.Forms.CheckBox checkIncluirCarnaval;
        private System.Windows.Forms.CheckBox checkIncluirPascoa;
        private System.Windows.Forms.Label legendaFeriadosMoveis;
        private System.Windows.Forms.CheckBox checkIncluirSextaFeiraSanta;
        private CalendarioFeriados calendarioFeriados;
        private System.Windows.Forms.CheckBox checkFecharParaBandeja;
        private System.Windows.Forms.CheckBox checkMinimizarParaBandeja;
    }
}
