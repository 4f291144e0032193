-- Schema of the customer's server database (MariaDB), one table per statement.
-- Taken from the SQL the ClassesBD/Dados* classes run: most INSERTs have no column list, so the
-- column order and count below are the ones those INSERTs need; VALUES(codigo, ...) lets
-- AUTO_INCREMENT assign the key. Flags the code reads as text and compares with "0" are INT;
-- configuracoes.valorbool is TINYINT(1) (read with Convert.ToBoolean(string)). Dates and times are
-- text ('dd/MM/yyyy', 'HH:mm', 'ddMMyyyy') as the code writes them.

CREATE TABLE IF NOT EXISTS `empresas` (
  `codigo` INT NOT NULL AUTO_INCREMENT PRIMARY KEY,
  `razaosocial` VARCHAR(150) NULL,
  `cnpj` VARCHAR(150) NULL,
  `datacadastro` VARCHAR(150) NULL,
  `tipopessoa` INT NULL,
  `ativo` INT NULL,
  `fantasia` VARCHAR(150) NULL,
  `ie` VARCHAR(150) NULL,
  `im` VARCHAR(150) NULL,
  `responsavel` VARCHAR(150) NULL,
  `codexterno` VARCHAR(150) NULL,
  `cep` VARCHAR(150) NULL,
  `estado` VARCHAR(150) NULL,
  `logradouro` VARCHAR(150) NULL,
  `numero` VARCHAR(150) NULL,
  `complemento` VARCHAR(150) NULL,
  `bairro` VARCHAR(150) NULL,
  `municipio` VARCHAR(150) NULL,
  `codmunicipio` VARCHAR(150) NULL,
  `cep1` VARCHAR(150) NULL,
  `estado1` VARCHAR(150) NULL,
  `logradouro1` VARCHAR(150) NULL,
  `numero1` VARCHAR(150) NULL,
  `complemento1` VARCHAR(150) NULL,
  `bairro1` VARCHAR(150) NULL,
  `municipio1` VARCHAR(150) NULL,
  `codmunicipio1` VARCHAR(150) NULL,
  `tel` VARCHAR(150) NULL,
  `tel1` VARCHAR(150) NULL,
  `tel2` VARCHAR(150) NULL,
  `tel3` VARCHAR(150) NULL,
  `email2` VARCHAR(150) NULL,
  `email1` VARCHAR(150) NULL,
  `email` VARCHAR(150) NULL,
  `fundacao` VARCHAR(150) NULL,
  `suframa` VARCHAR(150) NULL,
  `pais` VARCHAR(150) NULL,
  `codpais` VARCHAR(150) NULL,
  `banco` VARCHAR(150) NULL,
  `codbanco` VARCHAR(150) NULL,
  `agencia` VARCHAR(150) NULL,
  `conta` VARCHAR(150) NULL,
  `operacao` VARCHAR(150) NULL,
  `limcred` VARCHAR(150) NULL,
  `simples` INT NULL,
  `obs` TEXT NULL,
  `cep2` VARCHAR(150) NULL,
  `estado2` VARCHAR(150) NULL,
  `logradouro2` VARCHAR(150) NULL,
  `numero2` VARCHAR(150) NULL,
  `complemento2` VARCHAR(150) NULL,
  `bairro2` VARCHAR(150) NULL,
  `municipio2` VARCHAR(150) NULL,
  `codmunicipio2` VARCHAR(150) NULL,
  `tel4` VARCHAR(150) NULL,
  `tel5` VARCHAR(150) NULL,
  `email3` VARCHAR(150) NULL,
  `cei` VARCHAR(150) NULL,
  `arqfiscal` VARCHAR(150) NULL,
  `atividade` VARCHAR(150) NULL,
  `nomecontador` VARCHAR(150) NULL,
  `cpfcontador` VARCHAR(150) NULL,
  `crccontador` VARCHAR(150) NULL,
  `cnpjcontador` VARCHAR(150) NULL,
  `pis` VARCHAR(150) NULL,
  `confins` VARCHAR(150) NULL,
  `icms` VARCHAR(150) NULL,
  `codrec` VARCHAR(150) NULL,
  `csticms` VARCHAR(150) NULL,
  `codcedente` VARCHAR(150) NULL,
  `digitoagencia` VARCHAR(150) NULL,
  `digitoconta` VARCHAR(150) NULL,
  `digitocedente` VARCHAR(150) NULL,
  `convenio` VARCHAR(150) NULL,
  `chave` VARCHAR(150) NULL
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

CREATE TABLE IF NOT EXISTS `funcionarios` (
  `codigo` INT NOT NULL AUTO_INCREMENT PRIMARY KEY,
  `datacadastro` VARCHAR(150) NULL,
  `barras` VARCHAR(150) NULL,
  `nome` VARCHAR(150) NULL,
  `cpf` VARCHAR(150) NULL,
  `rg` VARCHAR(150) NULL,
  `cargo` VARCHAR(150) NULL,
  `setor` VARCHAR(150) NULL,
  `nascimento` VARCHAR(150) NULL,
  `ctps` VARCHAR(150) NULL,
  `ativo` INT NULL,
  `cep` VARCHAR(150) NULL,
  `estado` VARCHAR(150) NULL,
  `logradouro` VARCHAR(150) NULL,
  `numero` VARCHAR(150) NULL,
  `complemento` VARCHAR(150) NULL,
  `bairro` VARCHAR(150) NULL,
  `municipio` VARCHAR(150) NULL,
  `codmunicipio` VARCHAR(150) NULL,
  `banco` VARCHAR(150) NULL,
  `codigobanco` VARCHAR(150) NULL,
  `agencia` VARCHAR(150) NULL,
  `conta` VARCHAR(150) NULL,
  `operacao` VARCHAR(150) NULL,
  `salario` VARCHAR(150) NULL,
  `demitido` INT NULL,
  `datademitido` VARCHAR(150) NULL,
  `PIS` VARCHAR(150) NULL,
  `PASEP` VARCHAR(150) NULL,
  `conjuge` VARCHAR(150) NULL,
  `nascimento2` VARCHAR(150) NULL,
  `filhos` VARCHAR(150) NULL,
  `nomefilho` VARCHAR(150) NULL,
  `telefone` VARCHAR(150) NULL,
  `celular` VARCHAR(150) NULL,
  `email` VARCHAR(150) NULL,
  `email2` VARCHAR(150) NULL,
  `he01` INT NULL,
  `iniciohe01` VARCHAR(150) NULL,
  `fimhe01` VARCHAR(150) NULL,
  `he02` INT NULL,
  `iniciohe02` VARCHAR(150) NULL,
  `fimhe02` VARCHAR(150) NULL,
  `he03` INT NULL,
  `iniciohe03` VARCHAR(150) NULL,
  `fimhe03` VARCHAR(150) NULL,
  `he04` INT NULL,
  `iniciohe04` VARCHAR(150) NULL,
  `fimhe04` VARCHAR(150) NULL,
  `percentual01` VARCHAR(150) NULL,
  `percentual02` VARCHAR(150) NULL,
  `percentual03` VARCHAR(150) NULL,
  `percentual04` VARCHAR(150) NULL,
  `codexterno` VARCHAR(150) NULL,
  `afastado` INT NULL,
  `dataafastado` VARCHAR(150) NULL,
  `motivoafastado` VARCHAR(150) NULL,
  `codempresa` VARCHAR(150) NULL,
  `cargahoraria` VARCHAR(150) NULL,
  `preassinalado` INT NULL,
  `vale` INT NULL,
  `folga` VARCHAR(150) NULL,
  `periculosidade` VARCHAR(150) NULL,
  `insalubridade` VARCHAR(150) NULL,
  `tiposalario` INT NULL,
  `jornada` VARCHAR(150) NULL,
  `obs` TEXT NULL,
  `impressaodigital` TEXT NULL
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

CREATE TABLE IF NOT EXISTS `usuarios` (
  `codigo` INT NOT NULL AUTO_INCREMENT PRIMARY KEY,
  `datacadastro` VARCHAR(255) NULL,
  `nome` VARCHAR(255) NULL,
  `cpf` VARCHAR(255) NULL,
  `codexterno` VARCHAR(255) NULL,
  `nascimento` VARCHAR(255) NULL,
  `ativo` INT NULL,
  `expiracao` VARCHAR(255) NULL,
  `pass` VARCHAR(255) NULL
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

CREATE TABLE IF NOT EXISTS `acessos` (
  `codigo` INT NOT NULL,
  `codigousuario` INT NOT NULL,
  `permite` INT NULL,
  PRIMARY KEY (`codigo`, `codigousuario`)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

CREATE TABLE IF NOT EXISTS `inseridos` (
  `codigo` INT NOT NULL AUTO_INCREMENT PRIMARY KEY,
  `data` VARCHAR(10) NULL,
  `hora` VARCHAR(8) NULL,
  `codigofuncionario` INT NULL,
  `motivo` VARCHAR(255) NULL,
  `origem` VARCHAR(20) NULL
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

CREATE TABLE IF NOT EXISTS `desconsiderados` (
  `codigo` INT NOT NULL AUTO_INCREMENT PRIMARY KEY,
  `codigogerado` VARCHAR(255) NULL,
  `data` VARCHAR(10) NULL,
  `hora` VARCHAR(8) NULL,
  `codigofuncionario` INT NULL,
  `motivo` VARCHAR(255) NULL,
  `origem` INT NULL
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

CREATE TABLE IF NOT EXISTS `apresentacoes` (
  `codigo` INT NOT NULL AUTO_INCREMENT PRIMARY KEY,
  `datacadastro` VARCHAR(255) NULL,
  `codfuncionario` VARCHAR(255) NULL,
  `descricao` VARCHAR(255) NULL,
  `tipo` INT NULL,
  `opcaotipo` INT NULL,
  `motivoopcao` VARCHAR(255) NULL,
  `datainicio` VARCHAR(10) NULL,
  `datafim` VARCHAR(10) NULL,
  `marcacoesefetuadas` TINYINT(1) NULL,
  `funcionariologado` VARCHAR(255) NULL,
  `nomefuncionario` VARCHAR(255) NULL
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

CREATE TABLE IF NOT EXISTS `bancodehoras` (
  `codigo` INT NOT NULL AUTO_INCREMENT PRIMARY KEY,
  `datacadastro` VARCHAR(255) NULL,
  `codfuncionario` VARCHAR(255) NULL,
  `descricao` VARCHAR(255) NULL,
  `tipo` INT NULL,
  `tempo` VARCHAR(10) NULL,
  `origem` INT NULL,
  `datainicio` VARCHAR(10) NULL,
  `datafim` VARCHAR(10) NULL,
  `funcionariologado` VARCHAR(255) NULL
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

CREATE TABLE IF NOT EXISTS `ferias` (
  `codigo` INT NOT NULL AUTO_INCREMENT PRIMARY KEY,
  `codfuncionario` INT NULL,
  `inicio` VARCHAR(8) NULL,
  `fim` VARCHAR(8) NULL,
  `obs` VARCHAR(255) NULL,
  `tipo` VARCHAR(255) NULL,
  `datacadastro` VARCHAR(255) NULL,
  `codusuario` VARCHAR(255) NULL,
  `hash` VARCHAR(255) NULL
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

CREATE TABLE IF NOT EXISTS `feriados` (
  `codigo` INT NOT NULL AUTO_INCREMENT PRIMARY KEY,
  `data` VARCHAR(8) NULL,
  `repetir` TINYINT(1) NULL,
  `motivo` VARCHAR(255) NULL
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

CREATE TABLE IF NOT EXISTS `horarios` (
  `codigo` INT NOT NULL AUTO_INCREMENT PRIMARY KEY,
  `CH` VARCHAR(255) NULL,
  `cor` VARCHAR(255) NULL,
  `entrada01` VARCHAR(8) NULL,
  `saida01` VARCHAR(8) NULL,
  `entrada02` VARCHAR(8) NULL,
  `saida02` VARCHAR(8) NULL
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

CREATE TABLE IF NOT EXISTS `cargahorarias` (
  `codigo` INT NOT NULL AUTO_INCREMENT PRIMARY KEY,
  `datacadastro` VARCHAR(255) NULL,
  `nome` VARCHAR(255) NULL,
  `ativo` INT NULL
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

CREATE TABLE IF NOT EXISTS `cargapormes` (
  `d01` VARCHAR(10) NULL,
  `d02` VARCHAR(10) NULL,
  `d03` VARCHAR(10) NULL,
  `d04` VARCHAR(10) NULL,
  `d05` VARCHAR(10) NULL,
  `d06` VARCHAR(10) NULL,
  `d07` VARCHAR(10) NULL,
  `d08` VARCHAR(10) NULL,
  `d09` VARCHAR(10) NULL,
  `d10` VARCHAR(10) NULL,
  `d11` VARCHAR(10) NULL,
  `d12` VARCHAR(10) NULL,
  `d13` VARCHAR(10) NULL,
  `d14` VARCHAR(10) NULL,
  `d15` VARCHAR(10) NULL,
  `d16` VARCHAR(10) NULL,
  `d17` VARCHAR(10) NULL,
  `d18` VARCHAR(10) NULL,
  `d19` VARCHAR(10) NULL,
  `d20` VARCHAR(10) NULL,
  `d21` VARCHAR(10) NULL,
  `d22` VARCHAR(10) NULL,
  `d23` VARCHAR(10) NULL,
  `d24` VARCHAR(10) NULL,
  `d25` VARCHAR(10) NULL,
  `d26` VARCHAR(10) NULL,
  `d27` VARCHAR(10) NULL,
  `d28` VARCHAR(10) NULL,
  `d29` VARCHAR(10) NULL,
  `d30` VARCHAR(10) NULL,
  `d31` VARCHAR(10) NULL,
  `mes` VARCHAR(2) NULL,
  `ano` VARCHAR(4) NULL,
  `cargahoraria` INT NULL,
  `codigogerado` VARCHAR(20) NOT NULL PRIMARY KEY
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

CREATE TABLE IF NOT EXISTS `preassinalados` (
  `codigo` INT NOT NULL AUTO_INCREMENT PRIMARY KEY,
  `descricao` VARCHAR(255) NULL,
  `saida` VARCHAR(8) NULL,
  `retorno` VARCHAR(8) NULL
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

CREATE TABLE IF NOT EXISTS `subcadastros` (
  `codigo` INT NOT NULL AUTO_INCREMENT PRIMARY KEY,
  `tipo` INT NULL,
  `descricao` VARCHAR(255) NULL,
  `valor` VARCHAR(255) NULL,
  `valor2` VARCHAR(255) NULL
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

CREATE TABLE IF NOT EXISTS `configuracoes` (
  `codigo` INT NOT NULL AUTO_INCREMENT PRIMARY KEY,
  `tipo` VARCHAR(255) NULL,
  `chave` VARCHAR(255) NULL,
  `valorstring` TEXT NULL,
  `valorint` INT NULL,
  `valorbool` TINYINT(1) NULL
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

CREATE TABLE IF NOT EXISTS `quadrantes` (
  `codigo` INT NOT NULL AUTO_INCREMENT PRIMARY KEY,
  `datacadastro` DATETIME NULL,
  `identificacao` VARCHAR(255) NULL,
  `codusuario` INT NULL,
  `latitude` VARCHAR(50) NULL,
  `longitude` VARCHAR(50) NULL,
  `distancia` DOUBLE NULL DEFAULT 30,
  `status` INT NULL DEFAULT 1
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

CREATE TABLE IF NOT EXISTS `fotos` (
  `codigo` VARCHAR(50) NULL,
  `tipo` VARCHAR(10) NULL,
  `arquivo` LONGBLOB NULL
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

CREATE TABLE IF NOT EXISTS `parametros` (
  `codigo` INT NOT NULL PRIMARY KEY,
  `linkupdate` TEXT NULL,
  `versao` VARCHAR(255) NULL,
  `texto01` VARCHAR(255) NULL,
  `texto02` VARCHAR(255) NULL,
  `texto03` VARCHAR(255) NULL,
  `texto04` VARCHAR(255) NULL,
  `texto05` VARCHAR(255) NULL,
  `texto06` VARCHAR(255) NULL,
  `memo01` TEXT NULL,
  `memo02` TEXT NULL,
  `memo03` TEXT NULL
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

CREATE TABLE IF NOT EXISTS `marcacoes` (
  `codigo` INT NOT NULL AUTO_INCREMENT PRIMARY KEY,
  `datacadastro` DATETIME NULL,
  `cpf` VARCHAR(255) NULL,
  `idapoiador` INT NULL,
  `idlideranca` INT NULL,
  `nome` VARCHAR(255) NULL,
  `dataehora` DATETIME NULL,
  `latitude` VARCHAR(255) NULL,
  `longitude` VARCHAR(255) NULL,
  `origem` INT NULL,
  `ip` VARCHAR(255) NULL,
  `obs` VARCHAR(255) NULL,
  `sha256` VARCHAR(255) NULL,
  `status` INT NULL
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

CREATE TABLE IF NOT EXISTS `usuariosmono` (
  `codigo` INT NOT NULL AUTO_INCREMENT PRIMARY KEY,
  `datacadastro` DATETIME NULL,
  `nome` VARCHAR(150) NULL,
  `cpf` VARCHAR(150) NULL,
  `rg` VARCHAR(150) NULL,
  `cnh` VARCHAR(150) NULL,
  `nascimento` DATETIME NULL,
  `cep` VARCHAR(150) NULL,
  `estado` VARCHAR(150) NULL,
  `logradouro` VARCHAR(150) NULL,
  `municipio` VARCHAR(150) NULL,
  `bairro` VARCHAR(150) NULL,
  `numero` VARCHAR(150) NULL,
  `complemento` VARCHAR(150) NULL,
  `telefone` VARCHAR(150) NULL,
  `whatsapp` VARCHAR(150) NULL,
  `email` VARCHAR(150) NULL,
  `facebook` VARCHAR(150) NULL,
  `instagram` VARCHAR(150) NULL,
  `observacoes` TEXT NULL,
  `funcao` VARCHAR(150) NULL,
  `idcadastro` INT NULL,
  `idlideranca` INT NULL,
  `idcliente` INT NULL,
  `sha256` VARCHAR(150) NULL,
  `ativo` INT NULL,
  `nomelideranca` VARCHAR(150) NULL,
  `pass` VARCHAR(150) NULL
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;
