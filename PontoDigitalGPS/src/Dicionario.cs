/*
 * Builds the application's fixed lookup table of display texts and colour codes. Each entry pairs
 * an uppercase identifier (Nome) with the text or value to show for it (Valor).
 * Dicionario.GetLibListStatic builds the whole table in one collection initializer, and
 * DicionarioItem is the pair type it holds. The table has no lookup of its own. Code that wants a
 * value scans the returned list for the matching Nome. Nothing is cached or shared between calls,
 * so each call starts from the same contents.
 */
using System.Collections.Generic;

namespace Ponto_Digital_GPS
{
    /// <summary>
    /// Holds no state. Its only member is a static factory, so it needs no instance.
    /// </summary>
    public class Dicionario
    {
        /// <summary>
        /// Creates a new list and a new DicionarioItem for every entry on each call. A caller may
        /// reorder, edit or remove items in its copy without affecting what later calls return. The
        /// cost is that the full table, including the long help texts, is allocated again on every
        /// call. Callers that look values up often may want to keep the list they got.
        /// </summary>
        public static List<DicionarioItem> GetLibListStatic()
        {
            // Entries keep the order they are written in, and the grouping comments inside the
            // initializer only organise the source. List does not reject a repeated Nome. If an
            // identifier appeared twice, the result would depend on how the caller searches, for
            // example first match versus last match. Some values carry embedded \r\n pairs so the
            // text shows as separate paragraphs. The colour entries hold hex strings rather than
            // prose, so anything reading them must parse them as colours, not show them as labels.
            List<DicionarioItem> lib = new List<DicionarioItem>
            {
                new DicionarioItem("NOMEAPP", "Ponto Digital - GPS"),
                new DicionarioItem("OPCOES", "OPCÕES"),
                new DicionarioItem("CADASTRO", "CADASTRO"),
                new DicionarioItem("MODODEUSO", "MODO DE USO"),
                new DicionarioItem("MEUSEMAIL", "MEU EMAIL"),
                new DicionarioItem("BAIXAR", "BAIXAR"),
                new DicionarioItem("REALIZADOS", "REALIZADOS"),
                new DicionarioItem("ATIVAR", "ATIVAR"),

                new DicionarioItem("MODELOS", "MODELOS"),
                new DicionarioItem("EDITAR", "EDITAR"),
                new DicionarioItem("RELATORIOS", "RELATÓRIOS"),
                new DicionarioItem("CONFIGURACOES", "CONFIGURAÇÕES"),
                new DicionarioItem("CONFIGURACOESDEMARCACOES", "CONFIGURAÇÕES DE MARCAÇÕES"),
                new DicionarioItem("SINCRONIZARREGISTROS", "SINCRONIZAR REGISTROS"),
                new DicionarioItem("CARREGARDADOS", "CARREGAR DADOS"),
                new DicionarioItem("INICIARJORNADA", "INICIAR JORNADA"),
                new DicionarioItem("FINALIZARJORNADA", "FINALIZAR JORNADA"),
                new DicionarioItem("PAUSARJORNADA", "PAUSAR JORNADA"),

                new DicionarioItem("ENTRADABASE", "ENTRADA"),
                new DicionarioItem("SAIDABASE", "SAÍDA"),
                new DicionarioItem("INICIOIJORNADABASE", "INICIO JORNADA"),
                new DicionarioItem("FIMJORNADABASE", "FIM JORNADA"),
                new DicionarioItem("INTERVALOINICIOBASE", "INICIO INTERVALO"),
                new DicionarioItem("INTERVALOFIMBASE", "FIM INTERVALO"),
                new DicionarioItem("DESCANSOINICIOBASE", "INICIO DESCANSO"),
                new DicionarioItem("DESCANSOFIMBASE", "FIM DESCANSO"),
                new DicionarioItem("REGISTRONAJORNADA", "REGISTRO NA JORNADA"),
                new DicionarioItem("INICIAUMANOVAJORNADA", "Inicia uma nova jornada de trabalho"),

                /*Cores*/
                new DicionarioItem("COR_BOTAO_PROCESSAMENTO", "#00BBFF"),
                new DicionarioItem("COR_TEXTO_BOTAO_PROCESSAMENTO", "#FFFFFF"),

                /*Configurações*/
                new DicionarioItem("CONFIGURACOESSISTEMA", "CONFIGURAÇÕES DE ACESSO"),
                new DicionarioItem("PINDESBLOQUEIOSISTEMA", "PIN DESBLOQUEIO SISTEMA"),
                new DicionarioItem("AUTORIZACAOUSO", "AUTORIZAÇÃO DE USO"),
                new DicionarioItem("ACESSANDOAAPP", "ACESSANDO O APP"),

                /*Cadastro*/
                new DicionarioItem("RENOVAASSINATURA", "RENOVAR ASSINATURA"),
                new DicionarioItem("DESBLOQUEARUSUARIO", "DESBLOQUEAR USUÁRIO"),
                new DicionarioItem("MODODEUSONAATIVACAOSUBTITULO", "MODO DE USO NA ATIVAÇÃO/RESTAURAÇÃO"),
                new DicionarioItem("TITULOGRAVACAOCADASTRO", "GRAVAR CADASTRO"),
                new DicionarioItem("TITULOREGISTRODIGITAL", "REGISTRO DIGITAL"),
                new DicionarioItem("TITULOREGISTROLOCAL", "REGISTRO LOCAL"),
                new DicionarioItem("EDITARMODELOS", "MODELOS EDITÁVEIS"),
                new DicionarioItem("TITULORASTREIO", "RASTREIO"),

                new DicionarioItem("TITULONOMEAPP", "NOME DO APLICATIVO"),
                new DicionarioItem("NOMEAPPTITULODESCRICAO", "Nome do Aplicativo será utilizado na demonstração dos registros do colaborador em RDM e RIDP.\r\n\r\nAlém de nominar subtitulos referente as operações de repouso semanal."),

                /*MARCAÇÕES*/
                new DicionarioItem("TITULOMARCACOESSEMGPS", "MARCAÇÕES SEM GPS"),
                new DicionarioItem("TITULOMARCACOESNAOEDITAVEIS", "MARCAÇÕES NÃO EDITÁVEIS (Para ativar a utilização de modelos editáveis troque o MODO DE USO na pagina de cadastro)."),
                new DicionarioItem("TITULOMARCACOESSEMOBSERVACAO", "MARCAÇÕES SEM OBSERVAÇÕES"),
                new DicionarioItem("TITULOPREENCHIMENTOOBRIGATORIO", "PREENCHIMENTO DE OBSERVAÇÕES OBRIGATÓRIO NAS MARCAÇÕES"),
                new DicionarioItem("TITULOMARCACOESCOMFOTORESTRITA", "MARCAÇÕES COM FOTO OBRIGATÓRIA E RESTRITA"),
                new DicionarioItem("TITULOMARCACOESCOMOBSERVACOESRESTRITAS", "MARCAÇÕES COM OBSERVAÇÃO OBRIGATÓRIA E RESTRITA"),
                new DicionarioItem("TITULODESATIVARIMPRESSAOVIAPAPELCOMPROBATORIO", "DESATIVAR IMPRESSÃO DE VIA PARA PAPEL COMPROBATÓRIO *Use em segundo dispositivo para  obrigar impressão."),
                new DicionarioItem("TITULOATIVARPROVA_REABERTURATEMPODIASANTERIORES", "ATIVAR PROVA DE SUCESSO DA REABERTURA POR TEMPO DE PARTIDA EM DIAS ANTERIORES"),

                new DicionarioItem("MARCACOESTITULODESCRICAO", "\r\nMARCAÇÕES:\r\nPermite definir o comportamento / forma de uso das funções de registrar e finalizar marcações na ponto eletrônico.\r\n\r\nDIFERENTE DE HORAS EXTRAS:\r\nEsta condição determina que a jornada de trabalho sempre terá a começar em exatas 24 horas antes da data e hora da solicitação de finalização. Se você for em um cliente as 8:00 e finalizar marcação ou intervalo em atendimento ás 22:00 - Uma bateria de conferências de marcações é realizada para tentar validar a nova situação.\r\n\r\nCONDIÇÃO DE PROCESSO: Ele inicia sempre pela validação da existencia de uma jornada em aberto. Se existir (iniciado e não finalizado), toda solicitação de correção ou reabertura será feita apenas com a condição Pendência. Logo, você não podera editar ou corrigir horarios ou situações que aconteceram in passado após sua jornada atual. Situações que exigem tratamento para a manutenção da acuracidade de pagamento de hora extra.\r\n\r\nGPS RESTRITO:\r\nAtivar o GPS restrito permite que você estabeleça regras para obrigar o uso do colaborador de usar o GPS durante as marcações. Em modo desativado visto, o GPS é uma ferramenta opcional e o colaborador pode a qualquer momento desativar o GPS manualmente."),

                new DicionarioItem("MARCACOESSUBTITULOJORNADAFLEXIVEL", "Ativar qualquer marcação fora da ordem de Entrada, Saída, Inicio Jornada, Fim Jornada, Inicio Intervalo, Fim Intervalo, Inicio Descanso, Fim Descanso.Considerar que ao utilizar esta regra os itens Edição de Marcação fará os ajustes na Horas Extras pois ele partirá sempre da data e hora solicitada para finalização da marcação anterior."),
                new DicionarioItem("MARCACOESSUBTITULODIFERENETEHORAEXETRAS", "JORNADA DETERMINA ÍNICIO AUTOMÁTICO"),
                new DicionarioItem("MARCACOESSUBTITULOGPSLIVRE", "LIBERADO( Atenção: com GPS LIVRE o corporativo perde o comando sobre coletas de pontos por GPS no padrão SERPRO).Este modo permite obrigar o colaborador a realizar o registro apenas com localização ativa ou bloqueia o registro se a condição se tornar inválida no inicio ou durante o registro digital.\r\n\r\nCondições de Validação do GPS na Marcação:\r\n\r\n* Use Verdadeiro quando Necessário (Não deixa o usuário registrar a não ser que o GPS esteja habilitado no Android do colaborador).\r\n* Use Verdadeiro quando Disponível(Permite o registro, mas registra caso o GPS possa ser capturado. Se ficar visível o botão mapa significa que está sendo registrada a localização na marcação)."),
                new DicionarioItem("MARCACOESSUBTITULOMARCACOESSEMHORARIO", "SOLICITA DATA E HORA ANTES DE FINALIZAR MARCAÇÃO"),
                new DicionarioItem("MARCACOESSUBTITULOEDITARMARCACAO", "BLOQUEIA EDIÇÃO DE HORAS EXTRAS NOS REGISTROS DA JORNADA"),
                new DicionarioItem("MARCACOESSUBTITULOIMPORTANTE", "Marcações Sem Horário / Solicitado Data e Hora Apenas em caso de marcação retroativa pelo Colaborador.\r\n\r\nResumo Geral:\r\nSempre que o colaborador presisar registrar entrada ou saida e não estiver com o dispositivo no tempo certo (conferir horalocal e horario do dispostivo). Esta opção deverá ser utilizada e o empregador deverá aprovar a marcação solicitada pelo colaborador, seja diretamente com o empregado ou pelo corporativo. Importante revisar também como deverá ser feita a apuração de jornadas (Limite de 24 horas para finalização)"),
                new DicionarioItem("MARCACOESSUBTITULOPREENCHIMENTODEOBSERVACOESOBRIGATORIO", "Torna o preenchimento de observações obrigatórios em todas as marcações e ao iniciar jornada no registro."),
                new DicionarioItem("MARCACOESSUBTITULOPREENCHIMENTODEOBSERVACOESRESTRITO", "Torna o preenchimento de observações restrito ao empregado e bloqueia as modificações de texto no Corporativo."),
                new DicionarioItem("MARCACOESSUBTITULOEDITARMARCACAONOCORPORATIVO", "Esta opção ativa a possibilidade de editar marcação no Corporativo.(Usado em processos de Reabertura de JORNADAS).Marcações editadas e Finalizadas pelo Corporativo, possuem uma TAG que é gravada em AFD e na impressão do comprovante. A TAG é: (*EDITADO_POR_EMPREGADOR*)"),
                new DicionarioItem("MARCACOESSUBTITULOOBRIGATORIORESPONSAVELLEGAL", "Ativa a imposição de coleta de foto do colaborador, captura por GPS e relatos escritos nas marcações de INICIO DE INTERVALO e INICIO LEGAL DA JORNADA para determinadas funções:\r\n\r\nCARGOS ESPECIAIS:\r\nCargos que tem o poder de AUTORIZAR a reabertura de marcações para funcionarios desde que possuam a permissão de ADMINISTRAÇÃO.\r\n\r\nNAO GERENCIAVEIS:\r\nColaboradores que não permitem o uso de editar marcações e o menu corporativo - Afastados pelo INSS, Aposentados e Desligados."),
                new DicionarioItem("MARCACOESSUBTITULOATIVARPROVADEACEITE", "Este modo ativa que sempre que uma marcação de INICIO DA JORNADA for registrada e o modo de uso Trabalhador em EMPRESA CER estiver ativo uma tela de aceite será exibida e mantida no sistema do colaborador como COMPROVANTE DE ACEITE. Esta prova pode ter sido acessada pelo empregador e portanto tenha certeza de que este colaborador recebeu as informações da BOLHA FISCAL."),
                new DicionarioItem("MARCACOESSUBTITULODUPLASATIVIDADECOMMARCA", "EXIGIR REMARCAÇÃO HABILITA E OBRIGA COLABORADORES A REMARCAREM SUAS MARCAÇÕES APÓS ALTERAÇÕES NA RAZÃO SOCIAL(No padrão SERPRO a emprenda principal e no CER está relacionado a transferencia e/ou reabertura de marcações para transferencia de local de trabalho)."),

                new DicionarioItem("MARCACOESSUBTITULOFORCARUSODEFOTO", "LIBERADO(Recomendado nas Funções Especiais).Este modo obriga o colaborador a Incluir uma foto em todas a s marcações da Jornada do Colaborador.Se esta ativo em uma função, o colaborador não pode Corrigir ou Editar Marcações e a foto não pode ser excuída Devido a estas características somente o empregador poderá finalizar e ajustar as marcações a qualquer momento."),
                new DicionarioItem("MARCACOESSUBTITULONOGPS", "LIBERADO COM RASTREIO - (Atenção:veja aba Rastreio e entenda que esta configuração pode fazer uso excessivo de internet e bateria. Não recomendado nos padrões SERPRO e Plano Pago).\r\n\r\nQuando ativo obriga o colaborador a ativar o GPS em modo Alta Precisão nas configurações Android. Aparecerá um alerta no começo do processo de marcação e poderá gerar uma nova mensagem ao digitar o botão finalizar.\r\n\r\nNeste modo de GPS o colaborador fica restrito a usar o aplicativo, procedimento ideal para colaboradores em funções especiais. Tais como: vendedor, tecnico externo, motorista e outros.Residualmente poderemos usar para configurar áreas para controle de localizações especíicas. Tais como: Obra, Depósito, etc...\r\n\r\nColaboradores com a modalidade sem GPS podem omitir as verificações de localização. Não deve ser realmente um modo usado para este publico em especial.Mas possui uso em reabertura e missões externas acarretando aos altos custos pós serviços."),
                new DicionarioItem("MARCACOESSUBTITULOMARCACOESCOMOBSERVACAORESTRITAESOMENTEEMPREGADOR", "Este modo obriga o colaborador a Incluir uma observação em todas a s marcações da Jornada do Colaborador.Se esta ativo em uma função, o colaborador não pode Corrigir ou Editar Marcações e a observação não pode ser excuída Devido a estas características somente o empregador poderá finalizar e ajustar as marcações a qualquer momento."),
                new DicionarioItem("MARCACOESSUBTITULODESATIVARIMPRESSAOVIAPAPEL", "UTLIZE EM APARELHOS COM IMPRESSORAS BLUETOOTH"),
                new DicionarioItem("TITULOMARCACOESCOMSMS", "MARCAÇÕES COM SMS"),
                new DicionarioItem("MARCACOESSUBTITULOEXIGIRREMARCACAO", "EXIGIR REMARCAÇÃO"),
                new DicionarioItem("MARCACOESSUBTITULOATIVARPOPUP", "ATIVAR POPUP DO ACEITE"),
                new DicionarioItem("MARCACOESTITULOATIVARPROVADEACEITE", "ATIVAR PROVA DE ACEITE"),
                new DicionarioItem("MARCACOESTITULOREABERTURAPORMOTIVO", "ATIVAR REABERTURA POR MOTIVO"),
                new DicionarioItem("MARCACOESSUBTITULOREABERTURAPORMOTIVO", "A reabertura de um tempo de jornada é considerada crítica, portanto, após a reabertura de jornada os tempos só podem ser atualizados pelo empregador.Maiores informações na aba AFD-JORNADAS."),
                new DicionarioItem("MARCACOESTERMOUSO", "Termo de uso e responsabilidade"),
                new DicionarioItem("MARCACOESTITULOSMS", "Ao detectar sinai de internet inserido no aparelho, a fila de SMS será esvaziada e todos os registros SMS serão declarados como SMS RECEBIDO"),
                new DicionarioItem("MARCACOESCOMFOTORESTRITASUBTITULO", "ATENÇÃO: Marcações com Foto Restrita impedem correção de qualquer tipo pelo colaborador, e em ponto de facultativo sem foto torna o empregador como único capaz de encerrar o expediente. Marcações Bloqueadas impactam no cálculo de horas extras realizadas até a data em que o cálculo é realizado."),
                new DicionarioItem("MARCACOESSUBTITULOPREENCHIMENTOOBRIGATORIO", "Torna o preenchimento de observações obrigatórias em todas as marcações e ao iniciar jornada no registro, permitindo ao empregado escolha entre informar ou não."),
                new DicionarioItem("MARCACOESCOMOBSERVACOESRESTRITASSUBTITULO", "Edições de marcações só estão disponíveis para Supervisores e Gerentes com permissão de administração. Marcações Bloqueadas impactam no cálculo de horas extras realizadas até a data em que o cálculo é realizado."),
                new DicionarioItem("MARCACOESDESATIVARIMPRESSAOVIAPAPELCOMPROBATORIOSUBTITULO", "Em aparelhos com impressoras bluetooth inseridas a reimpressão de comprovante (que passa a ser obrigatória em determinadas funções) faz com que lentidões sejam percebidas durante a reimpressão. Caso ainda sinta lentidão desative o uso de comprovantes impressos. Sendo que a tela grande na sequencia dos processos continuara sendo gerada."),
                new DicionarioItem("MARCACOESATIVARPROVA_REABERTURATEMPORETROATIVO", "Ativa compilação de linha do tempo para comprovar que o colaborador estava disponivel na data afetada e sem marcações para o dia. A impressão da marcação será exibida mediante sua existencia dentro do intervalo de tempo de 7 dias para trás, conforme Portaria 373 MTE."),

                /*Internal Device ID*/
                new DicionarioItem("DEVICEIDTITULO", "MANTER NIT COMO REGISTRO (SERPRO TCU)"),
                new DicionarioItem("DEVICEIDTITULODESCRICAO", "Em casos de registros efetuados com um NIT específico e que não sejam permitidos serem alterados devido multiplas contribuições. Esta opção garante a inclusão do NIT B5 em AFD e RIDP."),

                /*Forcar RIHP*/
                new DicionarioItem("FORCARHOLERITETITULO", "BAIXAR CONTRA CHEQUES OBRIGATORIO"),
                new DicionarioItem("FORCARHOLERITETITULODESCRICAO", "Baixar comprovantes de pagamento sempre que houver um novo disponível online. Esta opção pode ser usada em processos críticos de débitos ou para imposição de comprovantes de pagamento sem papel (Lei 14973/2024) (*Rever plano de downloads de registros no dispostivo)..\r\n\r\nOBS: Há comprovantes para retificações em dissidio."),
                new DicionarioItem("EXIBIRHOLERITETITULO", "EXIBIR CONTRACHEQUES PARA O COLABORADOR"),
                new DicionarioItem("TEMPOARQUIVOSDEJORNADATITULO", "TEMPO EM DIAS PARA ARQUIVAR JORNADAS"),

                /*Item Perfis de Espelho*/
                new DicionarioItem("ESPELHOSTITULO", "PERFIS DE ESPELHOS"),
                new DicionarioItem("ESPELHOSTITULODESCRICAO", "Ativar RIDP ou GERAR_RDM (Habilitar este recurso durante a mudança do MODO de Uso - Padrão 373/2011 para REP-P/CER)*Ambos são gravados em AFD.Se você mudar o MODO a qualquer momento.\r\n\r\nA tag alterada será DEFINICAO_PERFIL_ESPELHO. Ao String AFD ser gerado novamente com nova filtragem nada acontecerá. Mantenha sua visão critica estudando e corrigindo processos. Pois assim sua empresa será mais profissional e seus empregados mais feliz.\r\n\r\nCampos detalhados para a empresa em RDM\r\nNUMERO SÉRIE| TIPO REGISTRO| DATA HORA CONTROLE_INTERNO| NIT ou CPF | MODALIDADE REGISTRO | SINCRONISMO | CRC.Detalhando - NOMEEMPREGADOR, NOMEEMPREGADO, CPF        MODO LOCAL( BASE LOCAL | GPS); SINCRONISMO(PUSH | REAL TIME | TIMER RUN BACK);DATA DE GERACAO DESTE AFD\r\n\r\nCampos detalhados para a empresa em RIDP\r\nNUMERO SÉRIE| DATA HORA CONTROLE_INTERNO| NIT ou CPF | MODALIDADE REGISTRO | SINCRONISMO | CRC | LATITUDE | LONGITUDE | LOCALIZAÇÃO |OBSERVAÇÃO\r\n\r\nCapos gravados em TASK faturamento \r\nData Hora Pusch AFD| Nome empregador| CNPJ | Numero de Serie | Bytes do AFD | Nome Final AFD | Quais jornadas possui o Push"),
                new DicionarioItem("EDICAODEMARCACAO", "EDIÇÃO DE MARCAÇÃO"),
                new DicionarioItem("EDICAODEMARCACAODESCRICAO", "Esta opção ativa a possibilidade de editar marcação no Corporativo.(Usado em processos de Reabertura de JORNADAS).Marcações editadas e Finalizadas pelo Corporativo, possuem uma TAG que é gravada em AFD e na impressão do comprovante. A TAG é: (*EDITADO_POR_EMPREGADOR*)"),

                new DicionarioItem("EDITETAGSNOTITULO", "ATIVAR EDIÇÃO DE TAGS"),
                new DicionarioItem("EDITETAGSNOTITULODESCRICAO", "Durante a mudança de modos de uso no REP-P, serão geradas tags referente a mudança do perfil do Empregador, Empregado e Jornada. Qualquer modificação do estado das tags, pode corromper o arquivo AFD e causar que sua empresa se torne não mais OFFLINE e AUTONOMA.Os tipos dos Escopos correspondentes ás tags são:\r\n\r\nEmpregador:\r\nDEFINICAO_PERFIL_ESPELHO\r\nATIVACAO_DISPOSITIVO_FUNCAO\r\nMODALIDADE_GPS_DEVICE\r\nEMPRESA\r\nATIVACAO_DISPOSITIVO_CNPJ\r\nATIVACAO_DISPOSITIVO_LI\r\nONLINE_OFFLINE\r\nRAZAO VALDEMIRO\r\nSEED\r\nMULTICONEXAO_SERIE\r\nCNPJ\r\n\r\nEmpregado:\r\nIDENTIFICACAO COLABORADOR\r\nPERFIL DE OPERAÇÃO\r\nMODEL_MARK_OPERATION\r\nALTERNANCIA_JORNADA\r\nGPS_TEMPO_BDDISPOSITIVO\r\nMARCACAO_SEM_HORARIO\r\n\r\nMarcação / Jornada:\r\nJORNADA\r\nGPS_ALTA_PRECISAO_BDDISPOSITIVO\r\nFOTO_MARCACOES\r\nMARCACAO_FORA_ORDEM\r\nMARCACAO_SINCRONIZACAO\r\nDATE_TIME_PROVA_OFFLINE\r\nEDITOR_DE_MARCACOES\r\nPERMISSAO_REABERTURA_MARCACAO_POR_MOTIVO\r\nPROVA_DE_ACEITE_INICIO_DE_JORNADA\r\nOBSERVACAO_MARCACOES\r\nOBSERVACAO_MARCACOES_OBRIGATORIO\r\nPREDICAO_MARCACAO_OUTRA_INTERVALO\r\nTROCA_MARCACAO\r\nGESTAO_TROCA_MARCACAO_CNPJMATRIZ\r\nBLOQUEIO_IMPRESSAO_COMPROVANTE_PAPEL\r\nGRUPO_ID_LOGGER\r\nDURACAO_INTERVALOS\r\nPROVA_REABERTURA_FECHAMENTO_PONTO\r\nVALIDAR_VENSIMENTO_CONTRATO"),

                new DicionarioItem("CONFIGURACOESDERASTREIO", "CONFIGURAÇÕES DE RASTREIO"),
                new DicionarioItem("SINCRONIZAREMSEGUNDOSTITULOESCRICAO", "SINCRONIZAR LOGGER A CADA X SEGUNDOS - GERA MANCHA DA LINHA DO TEMPO NO CORPORATIVO"),
                new DicionarioItem("GERENCIAREMINUTOSTITULOESCRICAO", "GERENCIAR USO A CADA X MINUTOS"),
                new DicionarioItem("QUANTIDADEDEENVIOSNOPUSHTITULOESCRICAO", "QUANTIDADE DE BATES POR SINCRONIZAÇÃO PUSH(1-200)"),
                new DicionarioItem("INTERVALODEPUSHEMMINUTOSDATITULOESCRICAO", "INTERVALO DE PUSH POR SINCRONIZAÇÃO PUSH EM X MINUTO(5 á 660)"),

                /*RASTREIO*/
                new DicionarioItem("RASTREIOTITULO", "RASTREIO"),
                new DicionarioItem("RASTREIOTITULODESCRICAO", "\r\nATIVAR LOGGER: Habilita o armazenamento de pontos de GPS na base de dados do celular.\r\n\"NUPONTOS\" Informa a quantidade de pontos capturados na base de dados.\r\nGPS PUSH: BASE PONTOS GPS: Os pontos são enviados para a base de dados do corporativo e perdem obrigatoriedade de existência na base local.OBS: Apenas pontos são enviados. Tabela AFD não está sincronizando sem intervenção do usuário\r\n\r\nSINCRONIZAR LOGGER:\r\nRealiza a sincronização manual dos pontos capturados no celular, movendo os pontos da base de dados local para a base de dados em NUVEM. Este processo irá gerar uma manchas e um gráfico em tela para consultas do usuário.\r\n\r\nSINCRONIZAÇÃO CADA X SEGUNDOS:\r\nRealiza a sincronização automática dos pontos capturados no celular, movendo os pontos da base de dados local para a base de dados em NUVEM. Este processo irá gerar uma manchas e um gráfico em tela para consultas do usuário.\r\n\r\nGERENCIAR A CADA X MINUTOS:\r\nGarante execuções constantes do APP evitando bloqueios ou descontigências que podem ser causados por bateria fraca ou indisponibilidade de internet ou ainda por ajustes no modo gerenciamento / economia de energia do Android que por vezes escolhe sozinho interromper o aplicativo.\r\n\r\nQUANTIDADE POR SINCRONIZAÇÃO PUSH:\r\nA cada envio programado, uma nova iteração inicia. A sincronização pode ser realizada pontual pelo colaborador ou automática pelo sistema.Rever sempre os impactos a esta alteração. Geramos um envio a cada dez verificações para não sobrecarregar a base de dados com processos dos empregados.\r\n\r\nINTERVALO DE PUSH POR SINCRONIZAÇÃO PUSH EM X MINUTO(5 á 660):\r\nPadrão 5 minutos.A cada envio programado, uma nova iteração inicia. A sincronização pode ser realizada pontual pelo colaborador ou automática pelo sistema.Rever sempre os impactos a esta alteração. Geramos um envio a cada dez verificações para não sobrecarregar a base de dados com processos dos empregados.\r\n\r\nOBSERVAÇÕES:\r\nAs configurações de sincronia de GPS realizada de X em X segundos, funciona de forma isolada ao RIDP e garantem o rastreio de permanência (Loiter).\r\nA visão em tempo real gera uma penalidade para a bateria do empregado, para tanto, o uso do servidor e sua resposta podem variar de acordo com a classe de servidor e complexidade de processos exigidos pela empresa. Este modo em sua versão beta insere um linha do tempo com mais de 200 pontos ao dia."),

                /*COLABORADORES*/
                new DicionarioItem("EDITARDADOSDOSCOLABORADORESTITULODESCRICAO", "Esta seção do app deve ser usada apenas em início e fim de jornada. Se os colaboradores não realizarem as marcações com este aparelho e seguirem o processo de Local_Legal / Remoto. Saiba que registros com GPS Manual ou PC não serão aceitos em eventual procedimentos de fiscalização.\r\n\r\nPasso 1. Cadastro Básico: nome completo, CPF, data admissão.\r\nPasso 2. Indentificação de função do Colaborador\r\nPasso 3.Utilizar a senha aleatoria enviada pela NuvemPonto no corporativo, ou preencher a senha personaliada para desbloqueio da seção.\r\nO Campo INSCRIÇÃO NA MARCAÇÃO deve atender os modos de uso. Ex. CEI, CPF e CNPJ"),
                new DicionarioItem("ADICIONARCOLABORADORESCENTRIFUGA", "ADICIONAR NOVOS COLABORADORES NO DISPOSITIVO"),

                /*EDITAR DADOS DE COLABORADOR*/
                new DicionarioItem("TITULOMANUTENCAOCOLABORADOR", "MANUTENÇÃO DE COLABORADOR"),

                /*TIPO DE JORNADA*/
                new DicionarioItem("TIPOJORNADATITULO", "TIPO DE JORNADA"),
                new DicionarioItem("PADRAOEPADRAO1HORALIVREALMOCOTITULO", "PADRÃO (1 HORA LIVRE PARA ALMOÇO)"),
                new DicionarioItem("_4HORASTRABALHADASTITULO", "4 HORAS TRABALHADAS"),
                new DicionarioItem("_6HORASTRABALHADASTITULO", "6 HORAS TRABALHADAS"),
                new DicionarioItem("INTERMITENTETITULO", "INTERMITENTE"),
                
                new DicionarioItem("_12X36HORASTITULO", "12 x 36 HORAS"),
                new DicionarioItem("FIXOTITULO", "FIXO"),
                new DicionarioItem("FLEXIVELVISUALTITULO", "FLEXÍVEL"),
                new DicionarioItem("_12X36HORASMARACAOALEATORIA", "12 x 36 HORAS - MARACÃO ALEATORIA"),
                new DicionarioItem("AUTOMATICOTITULODESCRICAO", "Muito útil para trabalhadores autônomos que trabalham diariamente picotado. Interessante observar que o aplicativo AUTONOMO pode ser usado para evidenciar a prestação de serviços pelo colaborador.\r\n\r\nConversões de jornadas que estão com automático durante a sincronia automatica:\r\n\r\nEntendimento da Apuração de Jornada do App de Ponto Digital:\r\nEntrada|Saída| Início Jornada | Fim Jornada | Início Intervalo | Fim Intervalo | Início Local Legal | Fim Local Legal\r\n\r\nEntrada : Retorno do Intervalo\r\nSaída: Inicio Intervalo\r\nInício Jornada: O primeiro registro no dia ou da base de sincronia localizado manualmente\r\nFim de jornada: Comando dado pelo Colaborador,  Administrador dentro do proprio cadastro de colaborador, pelos empregadores corporativo com a manutenção de registros ou pelas regras de negócios em FIXO e MARCAÇÃO ALEATORIA.\r\nInício Local Legal: Approx quando o colaborador efetua um deslocamento superior a 50 metros em relação ao ultimo registro pontual da apuração de jornada.\r\nFim Local Legal: Registro da próxima marcação de qualquer natureza. Início Jornada, Fim Jornada, Entrada, Saída ou de Descanso (que zera estes valores)..\r\n\r\nNotas de Tempos e Destaques de Comportamentos no PONTO DIGITAL - GPS:\r\n-- Diferente dos dispositivos de registro eletrônico tradicionais, onde a entrada e saída é registrada apenas uma vez por dia, e normalmente as entradas e saídas intervalo são sinalizadas apenas por um botão de mudança das configurações do relógio, o aplicativo PONTO DIGITAL GPS trabalha com a menção dos tipos de registros nos espelhos mensais e nas visualizações de apuração do colaborador com sua própria interface. \r\n-- Modo de Trabalho flexível para a situação intermitente\r\n-- A captura de pontos GPS em logger não é realizado quando há a presença de Fim de Jornada na linha do tempo. A suposta motivação da empresa ou de seu colaborador for visualizar a trilha da Linha do Tempo modo de trabalho ''Automatical'' A versão atual já permite captura de pontos GPS na linha do tempo em automático.À critério de quem pode operar este aplicativo.\r\n--- O desabilitar o logger não interrompe a jornada de trabalho e caso isso seja necessário para uma concessão o Empregador deverá assumir o encerramento da jornada junto ao corporativo. Erros de parametrizações que forem detectados por comissões de verificação semelhantes podem ser efetuados este processo sem aviso previo. Procedimento em caso de erro de parâmetro: O Empregador pode inserir na atividades a data de inicio para a nova jornada. A visualização das marcações só poderá ser alterada a partir deste moemtno. As marcações antigas e o fim da jornada do sistema serão obrigatoriamente consultadas no corporativo com os dados originais."),
                new DicionarioItem("_12X36HORASMARACAOALEATORIADESCRICAO", "\r\n\r\nA cada dia a jornada iniciará em horários diferente - Marcaçao Aleatoria Comportamental.Jornadas com marcações aleatórias e que sejam registradas com mais de 24 horas do ultimo INICIO DE JORNADA os modos, Inicio de Intervalo, Volta do Intervalo (se existentente) e Termino da Jornada Atual serão obrigatórios. Impondo o termino do encerramento da jornada. Desta maneira o primeiro registro após a data vencida e não finalizada, estará redefinindo um novo início de jornada.A funcionalidade permite que colaboradores tenham mais e que ela seja registrada com maior ou mesma precisão que um relógio.\r\n\r\nConversões de jornadas que estão com Marcação Aleatória durante a sincronia automatica:\r\nEntendimento da Apuração de Jornada do App de Ponto Digital:\r\nEntrada|Saída| Início Jornada | Fim Jornada | Início Intervalo | Fim Intervalo | Início Local Legal | Fim Local Legal\r\n\r\nEntrada : Retorno do Intervalo\r\nSaída: Inicio Intervalo\r\nInício Jornada: O primeiro registro no dia ou da base de sincronia localizado manualmente\r\nFim de jornada: Comando dado pelo Colaborador,  Administrador dentro do proprio cadastro de colaborador, pelos empregadores corporativo com a manutenção de registros ou pelas regras de negócios em FIXO e MARCAÇÃO ALEATORIA.\r\nInício Local Legal: Approx quando o colaborador efetua um deslocamento superior a 50 metros em relação ao ultimo registro pontual da apuração de jornada.\r\nFim Local Legal: Registro da próxima marcação de qualquer natureza. Início Jornada, Fim J6ornada, Entrada, Saída ou de Descanso (que zera estes valores)..\r\n\r\nNotas de Tempos e Destaques de Comportamentos no PONTO DIGITAL - GPS:\r\n-- Diferente dos dispositivos de registro eletrônico tradicionais, onde a entrada e saída é registrada apenas uma vez por dia, e normalmente as entradas e saídas intervalo são sinalizadas apenas por um botão de mudança das configurações do relógio, o aplicativo PONTO DIGITAL GPS trabalha com a menção dos tipos de registros nos espelhos mensais e nas visualizações de apuração do colaborador com sua própria interface. \r\n-- Modo de Trabalho flexível para a situação intermitente\r\n-- A captura de GPS em logger não é realizado quando há a presença de Fim de Jornada na linha do tempo. A suposta motivação da empresa ou de seu colaborador for visualizar a trilha da Linha do Tempo modo de trabalho ''Automatical''. A versão atual já permite captura de pontos GPS na linha do tempo em automático. À critério de quem pode operar este aplicativo.\r\n--- O desabilitar o logger não interrompe a jornada de trabalho e caso isso seja necessário para uma concessão o Empregador deverá assumir o encerramento da jornada junto ao corporativo. Erros de parametrizações que forem detectados por comissões de verificação semelhantes podem ser efetuados este processo sem aviso previo. Procedimento em caso de erro de parâmetro: O Empregador pode inserir na atividades a data de inicio para a nova jornada. A visualização das marcações só poderá ser alterada a partir deste moemtno. As marcações antigas e o fim da jornada do sistema serão obrigatoriamente consultadas no corporativo com os dados originais."),
                
                new DicionarioItem("TITULOINICIODEJORNADADIAANTERIOR", "INICIO DE JORNADA DIA ANTERIOR"),
                new DicionarioItem("SUBTITULODESCRICAO", "DESCRIÇÃO"),
                new DicionarioItem("TITULODATA", "DATA"),
                new DicionarioItem("TITULOHORA", "HORA"),
                new DicionarioItem("TITULODATAINICIOJORNADA", "DATA INICIO DE JORNADA"),
                new DicionarioItem("TITULOHORAINICIOJORNADA", "HORA INICIO DE JORNADA"),
                new DicionarioItem("TITULOJUSTIFICATIVADIAANTERIOR", "JUSTIFICATIVA DIA ANTERIOR"),
                new DicionarioItem("TITULONOVAJORNADA", "NOVA JORNADA"),
                new DicionarioItem("TITULOINICIARNOVAJORNADA", "INICIAR NOVA JORNADA"),
                new DicionarioItem("TITULOGPSNORISCO", "GPS NO RISCO"),
                new DicionarioItem("TITULOGPSDESATIVADO", "GPS DESATIVADO"),
                new DicionarioItem("TITULOGPSCOMLOCAL", "GPS COM LOCAL"),
                new DicionarioItem("DESCRICAOQUANDOASINTERMITENCIASFORESAUTORIZADAS", "QUANDO AS INTERMITÊNCIAS FOREM AUTORIZADAS"),
                new DicionarioItem("DESCRICAOSEMARCACOESNOMESMODIA", "SEM MARCAÇÕES NO MESMO DIA"),
                new DicionarioItem("DESCRICAOSEUROTREQUANDOFINALIZARAJORNADAULTIMAMARCACAONADATACORRENTE", "Se opte por Rotina Remarcação Funcionário ao finalizar a jornada para base do dia deve-se pelo menos acontecer uma marcação na data corrente."),
                new DicionarioItem("DESCRICAOATIVARSALARIOMINIMODIFERENCIADO", "O funcionario será representado em valores com base parcial no salário mínimo"),
                new DicionarioItem("DESCRICAOPROXIMODIACOMECARAS02HORAS", "SE 1º MARCAÇÃO DO DIA FOR APÓS 14H E FINALIZÁ-LA ANTES DAS 11 HORAS DO DIA SEGUINTE"),
                new DicionarioItem("DESCRICAOTRABALHAPICOTADO", "Trabalho picotado é quando entre os fins e início de intervalo é permitido movimentos Início Jornada, Fim Jornada e Intervalo. Ajustes de Horas Trabalhadas no Corporativo podem ser necessários a cada régime jornada utilizando marcacoes de GPS rastreadas (loiter).Usar este modo em compromisso com os Concessionados ou Plataformas Comportamentais. Rever sempre a Crítica de Jornadas."),
                new DicionarioItem("TITULOMEUDIA", "MEU DIA"),
                new DicionarioItem("TITULOUMAHORADEINTERVALO", "UMA HORA DE INTERVALO"),
                new DicionarioItem("TITULOENTRADAEFIMDEINTERVALO", "ENTRADA E FIM DE INTERVALO"),
                new DicionarioItem("TITULOALMOCOACADALHES", "ALMOÇO + ACADALHE"),
                new DicionarioItem("TITULOALMOCOACADALHESDESCRICAO", "SUGERE-SE : SIM - COM OPÇÃO (NÃO)"),
                new DicionarioItem("TITULOINICIODEJORNADA", "INÍCIO DE JORNADA"),
                new DicionarioItem("TITULOINICIOINTERVALO", "INÍCIO DE INTERVALO"),
                new DicionarioItem("TITULOREINICIARJORNADAANTERIOR", "REINICIAR JORNADA ANTERIOR"),
                new DicionarioItem("TITULOCONFIRMARBATIDADEJORNADA", "CONFIRMAR BATIDA DE JORNADA"),
                new DicionarioItem("DEFINIRDATEHORA", "DEFINIR DATA E HORAS"),
                new DicionarioItem("TITULAOPROPRIA", "TITULAR DO APARELHO (A PROPRIA PESSOA)"),
                new DicionarioItem("COLABORADORCALENDARIODESCRICAO", "Para remover o marco de um dia clique nele e siga o passo a passo a seguir:TIPO COLABORADOR, CALENDARIO, EDITAREXCLUIR, BOTÃO EXCLUIR, CONFIRMAR e REGISTRAR"),

                new DicionarioItem("JORNADA", "JORNADA"),

                new DicionarioItem("NOVOTURNOCANCEARCONFIRMAROPERACAO", "Deseja cancelar o processo de criação de nova marcação?"),
                new DicionarioItem("NOVOTURNOACEITARENCERRAAR2TURNOS", "Deseja finalizar uma nova marcação?"),

                new DicionarioItem("JORNADAENCERRADA", "JORNADA ENCERRADA"),

                //TRABALHADORCONFIMA
                new DicionarioItem("COLABORADORTITULODESTAQUE", "COLABORADOR"),
                new DicionarioItem("TRABALHADONEPOCA", "TRABALHADO NA ÉPOCA"),
                new DicionarioItem("JORNADATITULODESTAQUE", "JORNADA"),
                new DicionarioItem("CARGO", "CARGO"),
                new DicionarioItem("CPF", "CPF"),

                //myday
                new DicionarioItem("RELATODAJORNADA", "Relato da Jornada"),

                new DicionarioItem("TITULOMARCACOESSOBRAALMOCOJANELA","SOBRA ALMOÇO JANELA"),
                new DicionarioItem("MARCACOESSUBTITULOSOBRAALMOCOJANELA", "Modo para usar sobra de almoço-janela como intervalo de refeicoes concedidos entre riscos ergonomicos.\r\nRevisar mais informações em: Hora Extra e Horas Variáveis."),

                new DicionarioItem("TITULOINTERVALODIFERENCIADO","INTERVALO DIFERENCIADO ROMPIMENTO DE JORNADA"),
                new DicionarioItem("MARCACOESSUBTITULOINTERVALODIFERENCIADO", "Modo para usar intervalo de forma flexível para rompimento de jornada.\r\nRevisar mais informações em: Hora Extra e Horas Variáveis."),

                new DicionarioItem("TITULOALMOCOMENOSDEUMAHORA","ALMOÇO MENOS DE UMA HORA"),

                new DicionarioItem("MARCACOESSUBTITULOALMOCOMENOSDEUMAHORA", "Modo para bloquear uso de intervalo de 1 hora obrigatorio na jornada de horas corridas."),

                //marcações aleatórias
                new DicionarioItem("TITULOMARCACAOALEATORIA", "MARCAÇÕES ALEATÓRIAS"),
                new DicionarioItem("TITULOMARCACOESFIXO", "MARCAÇÕES FIXAS"),

                new DicionarioItem("TITULOMARCACAOALEATORIACOMPERIODOINTERVALO", "MARCAÇÕES ALEATÓRIAS COM PERIODO INTERVALO"),

                new DicionarioItem("MARCACAOALEATORIASUBTITULO", "Em marcações aleatórias alguns itens tem status alterado na tela marcações a exemplo da opção Entrada, Saída e sua descrição tambem é alterada para Retorno do Intervalo e Inicio de Intervalo. Fim da jornada Atual e o descritivo da leitura exigem infos como data e hora por exemplo.Verificar se as marcações anteriores foram finalizadas e caso contrario cobrir a lacuna de intervalo de 1 hora se horas corridas até o tempo renovado de 24 horas."),
                //Permissões
                new DicionarioItem("TITULOPERMISSOES", "PERMISSÕES DE USO"),
                new DicionarioItem("PERMITIRRETUDEOSREGISTROSTITULODESCRICAO", "Digitar PINs de acesso aos menus do app Ponto Digital GPS."),
                new DicionarioItem("TITULOPERMITIRSOLUCIONARMULTICONEXAO", "PERMITIR SOLICITAÇÃO DE TRANSFERENCIA DE LOCAL DE TRABALHO"),
                new DicionarioItem("PERMITIRLIBERARCOLABORADORTITULODESCRICAO", "Habilita a opção CREDENCIAR NOVO DISPOSITIVO dentro da rotina Editar Colaborador. Utilize em caso de excesso de aparelhos envolvidos com a atividade da empresa. Obs.: A transferência de CNPJ é automatico, ideal para jornadas aleatórias por exemplo.Verificar sempre as permissões de Entradas, Saídas e Finalização de jornadas caso o processo exija o uso de um aparelho provacional em cliente atendido com outro CNPJ.") ,
                //Processo B6

                new DicionarioItem("PERMITIRLIBERARMULTICNPJTABLET", "LIBERAR SOLUÇÃO SEM CREDENCIAMENTO"),

                new DicionarioItem("PERMITIRLIBERARCOLABORADORSUBTITULOIMPORTANTE", "Atenção: multiconexão pode gerar custos extras para os processos de fiscalização do trabalho. A transferência de CNPJ exige a impressão de comprovante obrigatoriamente para autenticação. Sem impressora o aparelho será bloqueado e pode necessitar criar um novo processo para liberação. Gravações com Multiconexão geram um UID (Unique Device ID.) único e temporario durante as sincronizações e podem ajudar no mapeamento na rastreabilidade do colaborador.O App reverte automaticamente o CNPJ durante o registro da primeira jornada do dia atendendo a jornada como varíavel.Confira os itens envolvidos com esta configuração:\r\n\r\nCaso do empregador:\r\n1-Seu empregador pode restringir a possibilidade do seu colaborador ser manutenido em multiplas conexões e exigir que ele finalize a sua jornada no dispositivo atual para então iniciar neste dispositivo. Consulte-o.\r\n2-Rede e bateria precisam estar disponiveis para processar a solução corretamente.\r\n3-Torre OI é recomendada para processo 100% Serpro & CREDITO_AO_TEMPO_REGISTRADO.\r\n4-UID Changing, não deve ser usado para processamento do padrão Serpro. Um pagamento somente pode ser realizado 1 vez por jornada e não mais por moviemntação de aparelhos. Jornadas 12x36 com alternada com Leis Simplificadas são impactadas por tal comportamento.\r\n5-Transferência de RL pode gerar custos adicionais em determinadas jornadas.\r\n6-Se usar os campos PUSH uma ida na MANUTENÇÃO também será necessária para liberar registro offline na ponto eletrônico.\"\r\n\r\nCaso do Colaborador:\r\n1-Você precisará instalar o META JORNADA (CER) no seu dispositivo de forma 100% online e gravar dados para a entrada ao menos uma vez , mesmo que somente para processo de testes, mas principalmente para registrar seu cadastro de CPF e seu nit. Antes de iniciar qualquer jornada de trabalho envie seu PUSH para atualizar seu cadastro.\r\n2-Rede e bateria precisam estar disponiveis para que processar a solução corretamente.E acompanhe se o CNPJ está atualizado a cada mudança.")
            };

            // The as conversion targets the list's own type, so it yields the same reference and
            // never produces null here. Callers always receive the populated list built above.
            return lib as List<DicionarioItem>;
        }
    }

    /// <summary>
    /// A mutable name/value pair. Both members are plain auto-properties with no validation, so
    /// either may be null or empty.
    /// </summary>
    public class DicionarioItem
    {
        /// <summary>
        /// Leaves Nome and Valor null, so the pair can be created first and filled through its
        /// setters or an object initializer later.
        /// </summary>
        public DicionarioItem()
        {
        }

        /// <summary>
        /// Copies N into Nome and V into Valor as given, without trimming, checking or rejecting
        /// null. For example, ("JORNADA", "JORNADA") gives an item whose key and value are the same
        /// text.
        /// </summary>
        public DicionarioItem(string N, string V)
        {
            Nome = N;
            Valor = V;
        }

        /// <summary>
        /// The identifier used to find an entry. It is compared as an ordinary string, so case and
        /// spacing must match exactly what the table uses.
        /// </summary>
        public string Nome { get; set; }
        /// <summary>
        /// The text or value returned for the identifier. It can be long and multi-line, so screens
        /// that show it must allow wrapping.
        /// </summary>
        public string Valor { get; set; }
    }
}
